/*
 * Shows a row of star icons. Setup hides everything first. With ShowMissingStarts, it shows
 * numberOfStarsMax slots with their off icons and the on icon over the first numberOfStars.
 * Otherwise only the earned stars appear: 2 of 3 shows slots 0 and 1. The three lists are indexed
 * together, so they must be at least as long as either count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StarsPanel : MonoBehaviour
{

    public bool ShowMissingStarts;

    public List<GameObject> Stars_GO = new List<GameObject>();
    public List<GameObject> StarsON_GO = new List<GameObject>();
    public List<GameObject> StarsOFF_GO = new List<GameObject>();

    public void Setup(int numberOfStars, int numberOfStarsMax = 3)
    {
        

        for (int i = 0; i < Stars_GO.Count; i++)
        {
            Stars_GO[i].SetActive(false);
            StarsON_GO[i].SetActive(false);
            StarsOFF_GO[i].SetActive(false);
        }

        if (ShowMissingStarts)
        {
            for (int i = 0; i < numberOfStarsMax; i++)
            {
                Stars_GO[i].SetActive(true);
                StarsOFF_GO[i].SetActive(true);
            }

            for (int i = 0; i < numberOfStars; i++)
            {
                StarsON_GO[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < numberOfStars; i++)
            {
                Stars_GO[i].SetActive(true);
                StarsON_GO[i].SetActive(true);
            }
        }
    }
}

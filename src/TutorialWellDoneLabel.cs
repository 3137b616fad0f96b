/*
 * On start, shows a randomly chosen WellDoneLabels term through Utils.GetLocalizedText and floats
 * the label up, relative to its position, by 50 to 149 units over 0.2 to 1 s with cubic ease-out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialWellDoneLabel : MonoBehaviour {

    public Text Label_Text;
    public List<string> WellDoneLabels = new List<string>();

	// Use this for initialization
	void Start ()
	{
	    // The int Range excludes its max, so any list index can be picked; the list needs at least
	    // one entry.
	    Label_Text.text = Utils.GetLocalizedText("Term",
	        WellDoneLabels[UnityEngine.Random.Range(0, WellDoneLabels.Count)]);
	    transform
	        .DOLocalMove(new Vector3(0, UnityEngine.Random.Range(50, 150)), UnityEngine.Random.Range(0.2f, 1f),
	            false).SetEase(Ease.OutCubic).SetRelative().SetAutoKill();
	    transform.DOPlay();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

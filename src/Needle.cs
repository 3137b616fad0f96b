/*
 * Moves a needle back and forth between two markers and tracks the 2D trigger colliders it
 * overlaps. When the button is clicked, every overlapped element is told it was collected; if
 * there are none, BattleManager is told the player missed. RemoveRailElement removes an element
 * from its ability's list and from Colliders, destroys it through CombatRail, raises
 * OnRailElementCollected and reports a hit. Trigger entries that happen during that removal are
 * not added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Needle : MonoBehaviour {
    public Image Needle_Image;

    public GameObject Gems_GO;
    public GameObject GemsGlow_GO;
    public GameObject EndMarker_GO;
    public GameObject StartMarker_GO;
    public ParticleSystem EndReachedParticle;
    public ParticleSystem StartReachedParticle;

    private bool MoveDirection = true;

    public float Speed = 1;

    private bool colliderDestructionInProcess = false;

    private List<Collider2D> Colliders = new List<Collider2D>();

    public List<Image> Gems = new List<Image>();


    void Start() {
        
    }

    void Update() {

        // The step scales with frame time, so the sweep speed does not depend on the frame rate.
        float delta = Speed * Time.deltaTime;

        if (MoveDirection) {
            transform.position = Vector3.MoveTowards(transform.position, EndMarker_GO.transform.position, delta);
            // Turns back once x is within one step of the end marker. The test assumes the end
            // marker has a smaller x than the start marker, and the return test mirrors it.
            if (transform.position.x - delta < EndMarker_GO.transform.position.x) {
                MoveDirection = !MoveDirection;

                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBAT_RAIL_REACHED);
                // Simulate with restart resets the system, so each arrival plays its burst from
                // the beginning.
                EndReachedParticle.Simulate(0.0f, true, true);
                EndReachedParticle.Play();
            }
        } else {
            transform.position = Vector3.MoveTowards(transform.position, StartMarker_GO.transform.position, delta);
            if (transform.position.x + delta > StartMarker_GO.transform.position.x) {
                MoveDirection = !MoveDirection;
                AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.COMBAT_RAIL_REACHED);
                StartReachedParticle.Simulate(0.0f, true, true);
                StartReachedParticle.Play();
            }

        }
    }

    /// <summary>
    /// The ability is optional; without one, only the collider list and the rail are updated.
    /// </summary>
    public void RemoveRailElement(RailElement elementToRemove,EnemyAbilityBehaviorBase ability = null) {

        if (ability != null) {
            ability.RailElementsCreatedList.Remove(elementToRemove);
        }


        // Set while the element is destroyed and the events run, so that trigger entries in that
        // span are not added to Colliders.
        colliderDestructionInProcess = true;

        Collider2D collider = null;
        collider = elementToRemove.GetComponent<Collider2D>();
        Colliders.Remove(collider);

        BattleManager.instance.CombatRail.DestroyElement(elementToRemove);


        if (BattleManager.instance.OnRailElementCollected != null) {
            BattleManager.instance.OnRailElementCollected(elementToRemove.CoreData);
        }
        BattleManager.instance.PlayerHit(elementToRemove);
        colliderDestructionInProcess = false;
    }

    public void ButtonClicked() {

        Collider2D collider = null;
		RailElement element = null;


        if(Colliders.Count > 0)
		{

			// Walks from the end, so that if collecting an element removes its collider from
			// Colliders, the indexes still to be visited stay valid.
			for(int i=Colliders.Count - 1 ; i > -1 ; i-- ) 
			{
			   collider = Colliders[i];
			   element = collider.GetComponent<RailElement>();
               element.Collected();
			}
		}
		else
		{			
			BattleManager.instance.PlayerMissed();
		}
    }

    void OnTriggerEnter2D(Collider2D coll) {


        // The gems light on every entry, even one that is not added during a removal.
        Gems_GO.SetActive(true);

        if (colliderDestructionInProcess == false) {

            Colliders.Add(coll);
        }
    }

    void OnTriggerExit2D(Collider2D coll) {
        if (Colliders.Contains(coll)) {
            Colliders.Remove(coll);
        }
        // The gems hide once no tracked collider remains.
        Gems_GO.SetActive(Colliders.Count > 0);
    }

    public void SetColor(Color _color) {
		foreach (Image gem in Gems) {
            gem.color = _color;
		}
	}

}

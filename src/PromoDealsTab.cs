/*
 * Runs an auto-scrolling carousel of the active promo deals. SetupDeals destroys all banners under
 * Content and rebuilds one per active deal from PromoDealsManager, and ShowDeals resets the
 * position and starts a repeating timer. Every 5 seconds ShowNextDeal tweens Content one step of
 * 1080 units, moving right through the deals until the last one and then back to the first,
 * ping-ponging. Rebuilds are triggered by the all-data-loaded event and by deal additions and
 * removals, and an initialized flag guards against repeated rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalRuby.Tween;
using LitJson;

public class PromoDealsTab : MonoBehaviour {

    public RectTransform Content;

    /// <summary>
    /// OZNACUJE AKTUALNE ZOBRAZENY PROMO DEAL
    /// </summary>
    public int ActiveIndex = 0;

    private List<PromoDealScriptable> PromoDeals = new List<PromoDealScriptable>();

    /// <summary>
    /// Horizontal distance of one slide in local units; each swipe moves Content by exactly this
    /// amount.
    /// </summary>
    const float STEP_DELTA = 1080;

    const float SWIPE_DURATION = 0.2f;

    bool IsMoving = false;

    /// <summary>
    /// POKUD BUDU TWISTAT SMER SWIPU POMOCI VOLANI METODY, MUSIM AZ POSLEDNI SWIPE PROBRAT, OZNACUJE CI POSLEDNI SWIPE URCUJE JEHO SMER
    /// </summary>
    bool MovingToRight = true;

    /// <summary>
    /// Number of deals built in the last setup; with one or none the carousel does not move.
    /// </summary>
    public int MaxIndex = 0;

    /// <summary>
    /// SetupDeals rebuilds only while this is false, and it sets the flag to true itself.
    /// </summary>
    bool initialized = false;



    /// <summary>
    /// If the data is already loaded, setup runs at once; the subscription covers a later load. The
    /// handlers are removed in OnDestroy.
    /// </summary>
    public void Start()
    {
        AssetManager.instance.PromoDealsManager.OnPromoDealAdded += OnPromoDealAdded;
        AssetManager.instance.PromoDealsManager.OnPromoDealRemoved += OnPromoDealRemoved;

        if (GameInfoManager.instance.AllDataLoaded)
        {
            SetupDeals();
        }
        GameInfoManager.instance.OnAllDataFromGSLoaded += SetupDeals;

    }

    public void OnDestroy()
    {
        AssetManager.instance.PromoDealsManager.OnPromoDealAdded -= OnPromoDealAdded;
        AssetManager.instance.PromoDealsManager.OnPromoDealRemoved -= OnPromoDealRemoved;
        GameInfoManager.instance.OnAllDataFromGSLoaded -= SetupDeals;
    }

    private void OnPromoDealRemoved(LegendaryGlobals.PROMO_DEAL _dealId)
    {
        // Clearing the flag forces the next SetupDeals to rebuild, so the removed banner
        // disappears.
        initialized = false;
        Debug.Log("Prisel event ze byl odebran PromoDeal");
        SetupDeals();
    }

    private void OnPromoDealAdded(LegendaryGlobals.PROMO_DEAL _dealId)
    {
        Debug.Log("Prisel event ze byl pridan PromoDeal");
        // Because initialized is not cleared here, this call rebuilds only if setup has not yet
        // run.
        SetupDeals();
    }


    public void SetupDeals()
    {
        if (!initialized)
        {
            initialized = true;

            StopAllCoroutines();
            PromoDeals.Clear();

            // NA ZACATKU SI SMAZU VSECHNY POTOMKY A NASLEDNE JE CELE PREGENERUJI
            Utils.DestroyAllChildren(Content.transform);
            // Each banner receives its deal id so that its click handler knows which panel to
            // open.
            foreach (LegendaryGlobals.PROMO_DEAL _deal in AssetManager.instance.PromoDealsManager.GetAllActivePromoDeals())
            {
                PromoDealScriptable _promoDeal = AssetManager.instance.PromoDealsManager.GetPromoDeal(_deal);
                PromoDeal _promoInstantiated = Utils.CreateGameObject< PromoDeal >(_promoDeal.PromoDealPrefab, Content.transform);
                _promoInstantiated.promoDealID = _promoDeal.PromoDealId;
                PromoDeals.Add(_promoDeal);
            }

            MaxIndex = PromoDeals.Count;
            ShowDeals();
        }
    }

    public void ShowDeals()
    {
        // Puts Content at its start position; each later step shifts it by STEP_DELTA from here.
        Content.transform.localPosition = new Vector3(-540, 0, 0);
        MovingToRight = true;
        ActiveIndex = 0;
        // Cancelling first keeps repeated setups from stacking several timers; the first step
        // comes after 5 seconds and then every 5 seconds.
        CancelInvoke("ShowNextDeal");
        InvokeRepeating("ShowNextDeal", 5, 5);
    }

    void ShowNextDeal()
    {
        // With zero or one deal there is nothing to slide to.
        if (MaxIndex <= 1)
        {
            return;
        }

        if (MovingToRight == true)
        {
            Vector3 startPosition = new Vector3(Content.transform.localPosition.x, Content.transform.localPosition.y, Content.transform.localPosition.z);
            Vector3 newPosition = new Vector3(Content.transform.localPosition.x - STEP_DELTA, Content.transform.localPosition.y, Content.transform.localPosition.z);

            // Position updates on every tween frame; the completion callback then advances the
            // index and, on reaching the last deal, flips the direction. With 3 deals the index
            // runs 0, 1, 2 and then turns back.
            TweenFactory.Tween("Move" + gameObject.GetInstanceID(), startPosition, newPosition, SWIPE_DURATION, TweenScaleFunctions.QuadraticEaseIn, (t) =>
            {
                Content.transform.localPosition = t.CurrentValue;
                IsMoving = true;
            }, (t) =>
            {
                IsMoving = false;
                ActiveIndex+=1;
                if (ActiveIndex == MaxIndex - 1)
                {
                    MovingToRight = false;
                }
            });
        }
        else
        {
            Vector3 startPosition = new Vector3(Content.transform.localPosition.x, Content.transform.localPosition.y, Content.transform.localPosition.z);
            Vector3 newPosition = new Vector3(Content.transform.localPosition.x + STEP_DELTA, Content.transform.localPosition.y, Content.transform.localPosition.z);

            // Mirror of the rightward step: the index falls and the direction flips back once
            // index 0 is reached, so 3 deals run 2, 1, 0 and then forward again.
            TweenFactory.Tween("Move" + gameObject.GetInstanceID(), startPosition, newPosition, SWIPE_DURATION, TweenScaleFunctions.QuadraticEaseIn, (t) =>
            {
                Content.transform.localPosition = t.CurrentValue;
                IsMoving = true;
            }, (t) =>
            {
                IsMoving = false;
                ActiveIndex-=1;
                if (ActiveIndex == 0)
                {
                    MovingToRight = true;
                }
            });
        }

    }


}

/*
 * Static helpers shared across the UI: number, time and Roman-numeral formatting, prefab
 * instantiation and parenting, card and rank tables, class and affinity colours, random rolls, and
 * localized text lookup. The time helpers measure against GameInfoManager's server soft time
 * rather than the device clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameSparks.Core;
using I2.Loc;
using LegendaryGlobals;


public class Utils : MonoBehaviour
{
    /// <summary>
    /// A .NET custom format with group separators and no decimals; for example, 1234567 becomes
    /// 1,234,567 in a culture that groups with commas.
    /// </summary>
    public static string MyStringFormat = "#,##0";

    public const float LEVEL_CALCULATION_COEFICIENT = 2.0f;
    public const float EXP_DEPRECIATION_DIVIDER = 4.0f;
    public const float EXP_PER_RARITY = 100.0f;
    public const int BASE_EXP_BONUS = 50;
    public const float AFFINITY_PER_RARITY_EXP_BONUS = 50f;

	/// <summary>
	/// For example, 1234567 gives 1.2M. 25300 recurses on 25 and gives 25k, so from 10000 up
	/// decimals are dropped (12900 gives 12k). 1500 gives 1.5k, and 999 and negative numbers use
	/// the plain grouped format.
	/// </summary>
	public static string FormatToKilos (int num)
	{
		if(num >= 1000000)
			return (num / 1000000D).ToString("0.#") + "M";
		if(num >= 10000)
			return FormatToKilos(num / 1000) + "k";
		if(num >= 1000)
			return (num / 1000D).ToString("0.#") + "k";

		return num.ToString("#,0");
	}


	public static GameObject CreateGameObject(GameObject goToCreate, Transform parent, bool repartentAfterCreation = false, bool resetScale = true, bool resetRotation=false) {
        GameObject result = UnityEngine.Object.Instantiate<GameObject>(goToCreate);

        // SetParent keeps the world position here, but the local position is reset right after, so
        // the object lands at the parent's origin.
        result.transform.SetParent(parent);
        result.transform.localPosition = Vector3.zero;
        if (resetRotation)
        {
            result.transform.localRotation = Quaternion.identity;
        }
        if (resetScale)
        {
            result.transform.localScale = Vector3.one;
        }
        if (repartentAfterCreation)
        {
            // This keeps the world position just set, so the object stays at the old parent's
            // origin while becoming that parent's sibling.
            result.transform.SetParent(parent.parent);
        }

        return result;
    }

	public static T CreateGameObject<T>(GameObject goToCreate, Vector3 position) {
		GameObject result = UnityEngine.Object.Instantiate<GameObject>(goToCreate);

		// With no parent, this local position is also the world position.
		result.transform.localPosition = position;
		return result.GetComponent<T>();
	}

    public static T CreateGameObject<T>(GameObject goToCreate, Transform parent, bool repartentAfterCreation = false, bool worldPositionStays = false) {
        GameObject result = UnityEngine.Object.Instantiate<GameObject>(goToCreate);

        // With worldPositionStays false, the prefab's local rotation and scale are kept relative
        // to the parent.
        result.transform.SetParent(parent, worldPositionStays);
        result.transform.localPosition = Vector3.zero;
        if (repartentAfterCreation) {
            result.transform.SetParent(parent.parent);
        }

        return result.GetComponent<T>();
    }

    public static T CreateGameObject<T>(GameObject goToCreate) {
        GameObject result = UnityEngine.Object.Instantiate<GameObject>(goToCreate);

        result.transform.localRotation = Quaternion.identity;
        result.transform.localScale = Vector3.one;
        result.transform.position = Vector3.zero;

        return result.GetComponent<T>();
    }


    /// <summary>
    /// probability is a fraction from 0 to 1. For example, 0.25 becomes 25, and the roll succeeds
    /// when a float drawn from 0 to 100 is at most 25.
    /// </summary>
    public static bool RollDice(float probability)
    {
        float _probability = 100f * probability;
        float random = UnityEngine.Random.Range(0, 100f);
        return (random <= _probability);
    }

    public static void DestroyAllChildren (Transform parent)
    {
        for (int i=0; i < parent.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every child is reached.
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// _opaque false sets alpha to 128 instead of 255, while unlisted classes get opaque white.
    /// </summary>
    public static UnityEngine.Color GetColorByHeroClass(HERO_CLASS _heroClass, bool _opaque = true )
    {
        byte b_opaque = 255;
        if (!_opaque)
        {
            b_opaque = 128;
        }

        switch (_heroClass)
        {
            case HERO_CLASS.NONE: return new UnityEngine.Color32(128, 128, 128, b_opaque);
            case HERO_CLASS.MAGE: return new UnityEngine.Color32(70, 189, 219, b_opaque);
            case HERO_CLASS.ROGUE: return new UnityEngine.Color32(219, 217, 70, b_opaque);
            case HERO_CLASS.WARRIOR: return new UnityEngine.Color32(219, 70, 84, b_opaque);
            case HERO_CLASS.DRUID: return new UnityEngine.Color32(219, 147, 70, b_opaque);
            case HERO_CLASS.HUNTER: return new UnityEngine.Color32(88, 219, 70, b_opaque);
            case HERO_CLASS.PALADIN: return new UnityEngine.Color32(219, 70, 210, b_opaque);
            case HERO_CLASS.PRIEST: return new UnityEngine.Color32(234, 234, 234, b_opaque);
            case HERO_CLASS.WARLOCK: return new UnityEngine.Color32(168, 70, 219, b_opaque);
            case HERO_CLASS.SHAMAN: return new UnityEngine.Color32(70, 88, 219, b_opaque);
            default: return UnityEngine.Color.white;
        }        
    }

    /// <summary>
    /// Uses the same alpha rule as GetColorByHeroClass, with white for unlisted affinities.
    /// </summary>
    public static UnityEngine.Color GetColorByToken(AFFINITY _tokenType, bool _opaque = true)
    {
        byte b_opaque = 255;
        if (!_opaque)
        {
            b_opaque = 128;
        }

        switch (_tokenType)
        {
            case AFFINITY.NONE            : return new UnityEngine.Color32(128, 128, 128, b_opaque);
            case AFFINITY.GREEN	          : return new UnityEngine.Color32(117, 201, 95, b_opaque);
            case AFFINITY.BLUE            : return new UnityEngine.Color32(95, 95, 201, b_opaque);
            case AFFINITY.PURPLE          : return new UnityEngine.Color32(185, 51, 222, b_opaque);
            case AFFINITY.YELLOW          : return new UnityEngine.Color32(255, 149, 0, b_opaque);
            case AFFINITY.RED             : return new UnityEngine.Color32(222, 51, 51, b_opaque);
            default: return UnityEngine.Color.white;
        }
    }

    /// <summary>
    /// Rarity runs from 1 to 6, and any other value returns -1.
    /// </summary>
    public static int GetCardMaxLevel(int _rarity)
    {
        switch (_rarity)
        {
            case 1: return 10;
            case 2: return 15;
            case 3: return 25;
            case 4: return 35;
            case 5: return 45;
            case 6: return 60;
        }

        return -1;
    }

    /// <summary>
    /// Uses the same rarity range as GetCardMaxLevel and returns -1 outside it.
    /// </summary>
    public static int GetCardPower(int _rarity)
    {
        switch (_rarity)
        {
            case 1: return 2;
            case 2: return 4;
            case 3: return 6;
            case 4: return 9;
            case 5: return 15;
            case 6: return 30;
        }

        return -1;
    }

    public static int XPtoRank(int _xp)
    {
        int result = 0;

        // Rank is floor(sqrt(xp / 2)), so 200 XP gives 10 and 199 XP gives 9.
        result = (int)Math.Floor(Math.Sqrt(_xp / LEVEL_CALCULATION_COEFICIENT));

        return result;        
    }

    public static IEnumerable<T> GetEnumValues<T>()
    {
        // T must be an enum type, or Enum.GetValues throws.
        return System.Enum.GetValues(typeof(T)).Cast<T>();
    }

    /// <summary>
    /// Reports only the largest non-zero unit, with a plural suffix when the count is not 1. For
    /// example, 1 day 5 hours gives "1 day ago ", and under one minute gives "few seconds ago".
    /// </summary>
    public static string GetTimePassedSinceTimestamp(DateTime _timestamp)
    {
        TimeSpan timeSpan = GameInfoManager.instance.ServerTime.GetSoftTime().Subtract(_timestamp);
        if (timeSpan.Duration().Days > 0)
            return String.Format("{0:0} day{1} ago ", timeSpan.Days, (timeSpan.Days == 1) ? String.Empty : "s");
        else if (timeSpan.Duration().Hours > 0)
            return String.Format("{0:0} hour{1} ago ", timeSpan.Hours, (timeSpan.Hours == 1) ? String.Empty : "s");
        else if (timeSpan.Duration().Minutes > 0)
            return String.Format("{0:0} minute{1} ago", timeSpan.Minutes, (timeSpan.Minutes == 1) ? String.Empty : "s");
        else
            return "few seconds ago";
    }

    /// <summary>
    /// Shows the two largest units: 1 day 3 hours 20 minutes gives "1d 3h", and 45 minutes 10
    /// seconds gives "45m 10s ". A zero span gives "--:--".
    /// </summary>
    public static string GetTimeLeftToTimestamp(TimeSpan _timeSpan)
    {
        TimeSpan timeSpan = _timeSpan;
        if (timeSpan.Duration().Days > 0)
            return String.Format("{0}d {1}h", timeSpan.Days, timeSpan.Hours);
        else if (timeSpan.Duration().Hours > 0)
            return String.Format("{0}h {1}m ", timeSpan.Hours, timeSpan.Minutes);
        else if (timeSpan.Duration().Minutes > 0)
            return String.Format("{0}m {1}s ", timeSpan.Minutes, timeSpan.Seconds);
        else if (timeSpan.Duration().Seconds > 0)
            return String.Format("{0}s ", timeSpan.Seconds);
        else
            return "--:--";
    }

    /// <summary>
    /// Peels off whole hours, then minutes, then seconds; for example, 3725 gives "1h 2m 5s" and
    /// 3600 gives "1h ". Seconds are added only when more than 1 remains, so 0 returns an empty
    /// string.
    /// </summary>
    public static string GetHumanReadableTextForSecondsDuration(int _seconds)
    {
        string result = string.Empty;

        float val = (float)_seconds;
        float residue = val;

        if ((val / 3600) >= 1)
        {
            residue = Mathf.Floor(val / 3600);
            val -= residue * 3600;
            result += residue.ToString() + "h ";
        }

        if ((val / 60) >= 1)
        {
            residue = Mathf.Floor(val / 60);
            val -= residue * 60;
            result += residue.ToString() + "m ";
        }

        if ((val) > 1)
        {
            result += val.ToString() + "s";
        }

        return result;
    }

    public static string GetTimeLeftToTimestamp(DateTime _timestamp)
    {
        // The span is positive while the timestamp is still ahead of server time.
        return GetTimeLeftToTimestamp(_timestamp.Subtract(GameInfoManager.instance.ServerTime.GetSoftTime()));
    }


    public static DateTime GetUTCDateTimeFromMiliseconds(string miliseconds)
    {
        // Counts milliseconds from the Unix epoch in UTC. double.Parse uses the current culture
        // and throws on text it cannot parse.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(double.Parse(miliseconds)).ToUniversalTime();
    }

    public static DateTime GetUTCDateTimeFromMiliseconds(double miliseconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(miliseconds).ToUniversalTime();
    }

    public static double GetMilisecondsFromUTCDateTime (DateTime dateTime)
    {
        // DateTime subtraction ignores Kind, so the argument must hold a UTC value for the result
        // to be Unix milliseconds. Any fraction of a millisecond is floored.
        return Math.Floor(dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
    }

    /// <summary>
    /// Looks up "groupID/termID", or termID alone when groupID is empty, and fills {0}-style
    /// placeholders when attributes are given. For example, ("Term", "ClassTeaserDesc", 3) formats
    /// that term with 3.
    /// </summary>
    public static string GetLocalizedText (string groupID, string termID, params object[] attributes)
    {
        string text;
        if (attributes != null && attributes.Length > 0) {
            if (groupID == string.Empty) {
                // A missing translation falls back to formatting termID itself.
                text = string.Format(ScriptLocalization.Get(termID) ?? termID, attributes);
            }
            else {
                text = string.Format(ScriptLocalization.Get(groupID + "/" + termID) ?? termID, attributes);
            }
        }
        else
        {
            if (groupID == string.Empty)
            {
                text = ScriptLocalization.Get(termID);
            }
            else
            {
                text = ScriptLocalization.Get(groupID + "/" + termID);
            }
        }

        // A missing term yields termID and a warning. With attributes, the warning fires only when
        // the formatted fallback still equals termID.
        if (text == termID || text == null)
        {
            text = termID;
            Debug.LogWarning("MISSING LOCALIZATION FOR : " + groupID + "/" + termID);
        }
        return text;
    }

    public static void ShowSystemError(string _text)
    {
        ImmortalUIManager.instance.NotificationPanel.Show(_text, (int)NOTIFICATION_TYPE.ERROR);
    }

    /// <summary>
    /// Greedily subtracts the largest numeral that fits, so 1994 becomes M, CM, XC, IV, giving
    /// "MCMXCIV". Values outside 0 to 3999 return "0", and 0 returns an empty string.
    /// </summary>
    public static string ToRoman(int number)
    {
        if ((number < 0) || (number > 3999)) return "0";
        if (number < 1) return string.Empty;
        if (number >= 1000) return "M" + ToRoman(number - 1000);
        if (number >= 900) return "CM" + ToRoman(number - 900);
        if (number >= 500) return "D" + ToRoman(number - 500);
        if (number >= 400) return "CD" + ToRoman(number - 400);
        if (number >= 100) return "C" + ToRoman(number - 100);
        if (number >= 90) return "XC" + ToRoman(number - 90);
        if (number >= 50) return "L" + ToRoman(number - 50);
        if (number >= 40) return "XL" + ToRoman(number - 40);
        if (number >= 10) return "X" + ToRoman(number - 10);
        if (number >= 9) return "IX" + ToRoman(number - 9);
        if (number >= 5) return "V" + ToRoman(number - 5);
        if (number >= 4) return "IV" + ToRoman(number - 4);
        if (number >= 1) return "I" + ToRoman(number - 1);
        return "0";
    }
}

using UnityEngine;

namespace BrivaVia.Lantelin
{
    /// <summary>
    /// Opens the game's store page, where the player rates it.
    /// </summary>
    public static class RateMe
    {
        public static void OpenRateMe()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }
    }
}

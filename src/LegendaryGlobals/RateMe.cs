namespace LegendaryGlobals
{
	/// <summary>
	/// Values of PlayerDataExtended.RateMeRewardClaimed (an int from the server).
	/// </summary>
	public static class RateMe
	{
		public const int REWARD_NOT_CLAIMED = 0;
	}
}

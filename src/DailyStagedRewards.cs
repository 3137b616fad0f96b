/*
 * Tracks the player's staged daily rewards, one entry per reward id, and claims them through the
 * server. Each entry decides whether it can be claimed from its end date, last claim time and
 * stages claimed. It reads these against the server soft time and the reward's definition from
 * GameInfoManager. CollectReward shows the loading screen and asks GameSparksManager to claim. The
 * response callback hands out the items, records the claim and advances the stage count, then runs
 * the caller's callback.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyStagedRewards
{
	public List<DailyStagedReward> DailyStagedRewardList = new List<DailyStagedReward>();

	public class DailyStagedReward
	{
		public LegendaryGlobals.DAILY_STAGED_REWARDS_ID DailyStagedRewardId;
		public DateTime EndDate;
		public DateTime LastDateClaimed;
		public ObscuredInt DayStagesClaimed;
		
		/// <summary>
		/// Set by CollectReward and read when the claim response arrives, so a second CollectReward
		/// before the first response replaces the first caller's callback.
		/// </summary>
		private Action OnRewardClaimed;

		public DailyStagedReward(ObscuredString _dailyStagedRewardId, ObscuredLong _endDate, ObscuredLong _lastDateClaimed,ObscuredInt _dayStagesClaimed)
		{
			// Enum.Parse throws if the string names no member of the id enum; both dates arrive as
			// milliseconds and become UTC DateTime values.
			DailyStagedRewardId = (LegendaryGlobals.DAILY_STAGED_REWARDS_ID)Enum.Parse(typeof(LegendaryGlobals.DAILY_STAGED_REWARDS_ID), _dailyStagedRewardId);
			EndDate = Utils.GetUTCDateTimeFromMiliseconds((long)_endDate);
			LastDateClaimed = Utils.GetUTCDateTimeFromMiliseconds((long)_lastDateClaimed);
			DayStagesClaimed = _dayStagesClaimed;
		}

		public bool CanClaim()
		{
			DateTime curDate = GameInfoManager.instance.ServerTime.GetSoftTime();	
			DateTime todayMidnight = curDate.Date;
			
			// Claimable when the last claim came before the end date, was made before today's
			// midnight by server soft time, and IsAvailable holds; e.g. a claim at 23:50 yesterday
			// allows a new one at 00:01.
			return (EndDate - LastDateClaimed).TotalDays > 0 &&  LastDateClaimed < todayMidnight && IsAvailable();
		}

		public bool IsAvailable()
		{
			// Available while the end date is still ahead and fewer stages are claimed than the
			// definition's DurationDays, so 7 of 7 claimed stops it.
			return EndDate > GameInfoManager.instance.ServerTime.GetSoftTime() && GameInfoManager.instance.DailyStagedRewardsDefinitions.GetDailyStagedReward(DailyStagedRewardId).DurationDays>DayStagesClaimed;
		}

		public double EndsInDays()
		{
			// TimeSpan.Days counts whole days only, so 2 days 23 hours left gives 2, and it goes
			// negative once the end date has passed.
			return (EndDate - GameInfoManager.instance.ServerTime.GetSoftTime()).Days;
		}

		public DailyStagedRewardsDefinitions.DailyStagedRewardsDefinition Definition
		{
			get { return GameInfoManager.instance.DailyStagedRewardsDefinitions.GetDailyStagedReward(DailyStagedRewardId); }
		}

		public void CollectReward(Action OnRewardClaimed)
		{
			this.OnRewardClaimed = OnRewardClaimed;

			ImmortalUIManager.instance.LoadingScreen.Show();

			GameSparksManager.instance.ClaimDailyStagedReward(DailyStagedRewardId, OnDailyStagedRewardClaimed);
		}

		private void OnDailyStagedRewardClaimed(GameItems _rewards)
		{
			ImmortalUIManager.instance.InboxMessageCountLabel.MessageCount--;
			ImmortalUIManager.instance.LoadingScreen.Hide();

			_rewards.GiveContent(true, false, true, true);
			LastDateClaimed = GameInfoManager.instance.ServerTime.GetSoftTime();
			DayStagesClaimed++;
			
			if (OnRewardClaimed != null)
			{
				OnRewardClaimed();
			}
		}
		
	}

	public DailyStagedReward GetDailyStagedReward(LegendaryGlobals.DAILY_STAGED_REWARDS_ID _dailyStagedRewardId)
	{
		foreach (DailyStagedReward dailyStagedReward in DailyStagedRewardList)
		{
			if (dailyStagedReward.DailyStagedRewardId == _dailyStagedRewardId)
			{
				return dailyStagedReward;
			}
		}

		return null;
	}
	
	public int ClaimableRewardsCount()
	{
		int claimableRewards = 0;
		
		foreach (DailyStagedReward dailyStagedReward in DailyStagedRewardList)
		{
			if (dailyStagedReward.CanClaim())
			{
				claimableRewards ++;
			}
		}

		return claimableRewards;
	}

	/// <summary>
	/// Only an INAPP_DAILY_GEMS entry that passes IsAvailable counts; whether it can be claimed
	/// today is not checked here.
	/// </summary>
	public bool IsDailyRewardActive()
	{
		foreach (DailyStagedReward dailyStagedReward in DailyStagedRewardList)
		{
			if (dailyStagedReward.DailyStagedRewardId == LegendaryGlobals.DAILY_STAGED_REWARDS_ID.INAPP_DAILY_GEMS && dailyStagedReward.IsAvailable())
			{
				return true;
			}
		}

		return false;
	}
}

using System;
using System.Collections.Generic;

// Local notifications, kept in cMasterPrefs.Instance.NotificationInfo.
public static class cNotifications
{
	// The old (pre cMasterPrefs) record of the scheduled notifications, kept as XML in PlayerPrefs:
	// entry i is notification ids[i], due at unix time fireTimes[i], saying messages[i].
	public class NotificationInfo
	{
		public List<int> ids = new List<int>();
		public List<double> fireTimes = new List<double>();
		public List<string> messages = new List<string>();
	}

	private const int ChipUpgradesCount = 10;
	private const string ResearchCompleteMessage = "Your chip research is complete! Come back to the Coin Lab.";
	private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static double ConvertToUnixTimestamp(DateTime date)
	{
		// Gives seconds since 1970 UTC; for example, 1970-01-02 00:00 UTC gives 86400.
		return (date.ToUniversalTime() - unixEpoch).TotalSeconds;
	}

	/// <summary>
	/// Called on launch: drops the notifications delivered while the game was away, then schedules one
	/// for each chip research still running (its id is the chip id), or clears them all when notifications are off.
	/// </summary>
	public static void ProcessNotifications()
	{
		mNotificationInfo info = cMasterPrefs.Instance.NotificationInfo;
		if (info == null)
		{
			info = new mNotificationInfo();
		}

		double now = ConvertToUnixTimestamp(DateTime.UtcNow);
		// Walking backwards keeps RemoveAt from shifting entries that have not been checked yet.
		for (int i = info.ids.Count - 1; i >= 0; i--)
		{
			if (info.fireTimes[i] <= now)
			{
				RemoveAt(info, i);
			}
		}

		if (!cMasterPrefs.Instance.NotificationsOn)
		{
			// All three lists are cleared together so their indexes stay aligned.
			info.ids.Clear();
			info.fireTimes.Clear();
			info.messages.Clear();
		}
		else
		{
			for (int chipId = 1; chipId <= ChipUpgradesCount; chipId++)
			{
				mUpgradeState upgrade = cUpgradesData.GetUpgrade(UpgradeType.Chip, chipId);
				if (upgrade == null || upgrade.slotState != (int)SlotState.inProgress)
				{
					continue;
				}

				// Fire time is GetResearchTime() plus the researchTime of level upgradelevel + 1.
				// For example, 1000 + 600 gives 1600.
				double fireTime = ConvertToUnixTimestamp(upgrade.GetResearchTime()) + gEconomy.researchSpeedups[upgrade.upgradelevel + 1].researchTime;
				if (fireTime > now)
				{
					Schedule(info, chipId, fireTime, ResearchCompleteMessage);
				}
			}
		}

		// Written back, because info may be a new object that is not yet stored.
		cMasterPrefs.Instance.NotificationInfo = info;
	}

	private static void Schedule(mNotificationInfo info, int id, double fireTime, string message)
	{
		// One entry per id: rescheduling replaces the old entry, and the new one goes at the end.
		int index = info.ids.IndexOf(id);
		if (index >= 0)
		{
			RemoveAt(info, index);
		}
		info.ids.Add(id);
		info.fireTimes.Add(fireTime);
		info.messages.Add(message);
	}

	private static void RemoveAt(mNotificationInfo info, int index)
	{
		info.ids.RemoveAt(index);
		info.fireTimes.RemoveAt(index);
		info.messages.RemoveAt(index);
	}
}

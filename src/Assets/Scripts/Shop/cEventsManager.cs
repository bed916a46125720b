using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The timed events the server announces. Their dates are kept in cMasterPrefs.EventsServerDates as JSON
/// unix timestamps: {"eventStart":..., "eventEnd":..., "saleStart":..., "saleEnd":...}.
/// </summary>
public static class cEventsManager
{
	const string kEventStart = "eventStart";
	const string kEventEnd = "eventEnd";
	const string kSaleStart = "saleStart";
	const string kSaleEnd = "saleEnd";

	/// <summary>
	/// Is an event running now (its reward button shows on the HUD)?
	/// </summary>
	public static bool IsEventValid()
	{
		return IsNowBetween(kEventStart, kEventEnd);
	}

	/// <summary>
	/// Is an event sale running now (the shop sells 20% off)?
	/// </summary>
	public static bool IsEventSaleValid()
	{
		return IsNowBetween(kSaleStart, kSaleEnd);
	}

	static bool IsNowBetween(string startKey, string endKey)
	{
		Dictionary<string, long> dates = GetServerDates();
		if (!dates.ContainsKey(startKey) || !dates.ContainsKey(endKey))
			return false;

		long now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		return now >= dates[startKey] && now < dates[endKey];
	}

	static Dictionary<string, long> GetServerDates()
	{
		string json = cMasterPrefs.Instance.EventsServerDates;
		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				Dictionary<string, long> dates = JsonConvert.DeserializeObject<Dictionary<string, long>>(json);
				if (dates != null)
					return dates;
			}
			catch (JsonException)
			{
				// dates the game can't read announce no event
			}
		}
		return new Dictionary<string, long>();
	}
}

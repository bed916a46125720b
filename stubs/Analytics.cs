// Stand-in for the analytics services: GameAnalytics SDK and Unity Analytics; they accept, keep and log events.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static List<GameAnalyticsSDK.Events.GAEvent> events = new List<GameAnalyticsSDK.Events.GAEvent>();

		public static void NewDesignEvent(string eventName)
		{
			GameAnalyticsSDK.Wrapper.GA_Wrapper.Add(new GameAnalyticsSDK.Events.GAEvent("design", eventName, 0f, false, null));
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			GameAnalyticsSDK.Wrapper.GA_Wrapper.Add(new GameAnalyticsSDK.Events.GAEvent("design", eventName, eventValue, true, null));
		}

		/// <summary>
		/// cartType is ignored here, whereas the real SDK sends it with the business event; amount
		/// is kept as the value, so ("USD", 99, "gems", "pack", "shop") logs "business:gems:pack=99
		/// USD".
		/// </summary>
		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			GameAnalyticsSDK.Wrapper.GA_Wrapper.Add(new GameAnalyticsSDK.Events.GAEvent("business", itemType + ":" + itemId, amount, true, currency));
		}
	}
}

namespace GameAnalyticsSDK.Events
{
	// One event as the SDK would send it.
	public class GAEvent
	{
		public string kind;
		public string eventId;
		public float value;
		public bool hasValue;
		public string currency;

		public GAEvent(string kind, string eventId, float value, bool hasValue, string currency)
		{
			this.kind = kind;
			this.eventId = eventId;
			this.value = value;
			this.hasValue = hasValue;
			this.currency = currency;
		}

		public override string ToString()
		{
			string s = kind + ":" + eventId;
			if (hasValue)
				s += "=" + value;
			if (currency != null)
				s += " " + currency;
			return s;
		}
	}
}

namespace GameAnalyticsSDK.Wrapper
{
	// The layer that hands events on to the service: here it keeps them.
	public static class GA_Wrapper
	{
		public static void Add(GameAnalyticsSDK.Events.GAEvent evt)
		{
			GameAnalyticsSDK.GameAnalytics.events.Add(evt);
			UnityEngine.Debug.Log("GameAnalytics: " + evt);
		}
	}
}

// Unity Analytics service.
public class cUnityAnalytics
{
	static cUnityAnalytics instance;
	public static cUnityAnalytics Instance
	{
		get
		{
			if (instance == null)
				instance = new cUnityAnalytics();
			return instance;
		}
	}

	public static List<string> events = new List<string>();

	public void InitializeSdk()
	{
	}

	public void SendCustomEvent(string customEventName, Dictionary<string, object> eventData)
	{
		StringBuilder sb = new StringBuilder(customEventName);
		string sep = ": ";
		foreach (KeyValuePair<string, object> pair in eventData)
		{
			sb.Append(sep).Append(pair.Key).Append('=').Append(pair.Value);
			sep = ", ";
		}
		events.Add(sb.ToString());
		UnityEngine.Debug.Log("Unity Analytics: " + sb);
	}
}

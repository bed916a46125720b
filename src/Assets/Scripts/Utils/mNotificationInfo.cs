using System.Collections.Generic;

// The local notifications scheduled for the player, saved by cMasterPrefs as JSON:
// entry i is notification ids[i], due at unix time fireTimes[i], saying messages[i].
public class mNotificationInfo
{
	public List<int> ids = new List<int>();
	public List<double> fireTimes = new List<double>();
	public List<string> messages = new List<string>();

	public void PopulateWithOldData(cNotifications.NotificationInfo oldInfo)
	{
		ids = new List<int>(oldInfo.ids);
		fireTimes = new List<double>(oldInfo.fireTimes);
		messages = new List<string>(oldInfo.messages);
	}
}

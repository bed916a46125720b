// Stands in for the sign-in services (Prime31 Facebook, Prime31 Google Play Game Services, Amazon GameCircle): the user is GAME_FB_USER, none set = sign-in fails; a Facebook session stays open on the device until logout; network answers come a frame later; scores, achievements and what the screens show are logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The account signed in on this device, as the setting GAME_FB_USER names it.
/// </summary>
public static class SignInAccount
{
	public static string Name
	{
		get
		{
			string name = Environment.GetEnvironmentVariable("GAME_FB_USER");
			return string.IsNullOrEmpty(name) ? null : name;
		}
	}

	/// <summary>A numeric id like Facebook's, always the same for the same name.</summary>
	public static string Id
	{
		get
		{
			string name = Name;
			if (name == null)
			{
				return null;
			}
			byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name));
			ulong value = BitConverter.ToUInt64(hash, 0) % 1000000000000000UL;
			return (1000000000000000UL + value).ToString();
		}
	}

	public static string UserName
	{
		get
		{
			string name = Name;
			return name == null ? null : name.ToLowerInvariant().Replace(' ', '.');
		}
	}
}

/// <summary>
/// The services answer over the network: an answer comes on a later frame, not inside the call.
/// </summary>
public class SignInAnswer : MonoBehaviour
{
	private Action answer;
	private bool waited = false;

	public static void Later(Action answer)
	{
		GameObject holder = new GameObject("SignInAnswer");
		DontDestroyOnLoad(holder);
		holder.AddComponent<SignInAnswer>().answer = answer;
	}

	void Update()
	{
		if (!waited)
		{
			waited = true;
			return;
		}
		Destroy(gameObject);
		answer();
	}
}

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
		public string username;
		public string email;
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;

		internal static void OnSessionOpened()
		{
			if (sessionOpenedEvent != null)
			{
				sessionOpenedEvent();
			}
		}

		internal static void OnLoginFailed(P31Error error)
		{
			if (loginFailedEvent != null)
			{
				loginFailedEvent(error);
			}
		}
	}

	public static class FacebookAndroid
	{
		internal static bool initialized = false;
		internal static string sessionUserId = null;

		/// <summary>Opens again the session kept on the device (the app's data folder, where PlayerPrefs keeps its file).</summary>
		public static void init(bool printDebug)
		{
			initialized = true;
			sessionUserId = File.Exists(SessionFile) ? File.ReadAllText(SessionFile) : null;
		}

		private static string SessionFile
		{
			get { return Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "FacebookSession.txt"); }
		}

		/// <summary>The session is valid while the account it was opened for is still the device's account.</summary>
		public static bool isSessionValid()
		{
			return initialized && sessionUserId != null && sessionUserId == SignInAccount.Id;
		}

		/// <summary>
		/// The permissions are ignored and no login dialog appears: with an account set, the
		/// session opens and sessionOpenedEvent fires before this call returns, whereas the Prime31
		/// plugin reports the outcome later, after the Facebook login flow.
		/// </summary>
		public static void loginWithReadPermissions(string[] permissions)
		{
			if (!initialized)
			{
				FacebookManager.OnLoginFailed(new P31Error("Facebook is not initialized"));
				return;
			}
			string id = SignInAccount.Id;
			if (id == null)
			{
				sessionUserId = null;
				FacebookManager.OnLoginFailed(new P31Error("No Facebook account on this device"));
				return;
			}
			sessionUserId = id;
			File.WriteAllText(SessionFile, id);
			FacebookManager.OnSessionOpened();
		}

		public static void logout()
		{
			sessionUserId = null;
			File.Delete(SessionFile);
		}
	}

	/// <summary>Graph requests of the signed in user.</summary>
	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void getMe(Action<string, FacebookMeResult> completionHandler)
		{
			if (!FacebookAndroid.isSessionValid())
			{
				SignInAnswer.Later(() => completionHandler("An active access token must be used to query information about the current user.", null));
				return;
			}
			FacebookMeResult me = new FacebookMeResult();
			me.id = SignInAccount.Id;
			me.name = SignInAccount.Name;
			me.username = SignInAccount.UserName;
			me.email = SignInAccount.UserName + "@example.com";
			SignInAnswer.Later(() => completionHandler(null, me));
		}

		/// <summary>The user's picture: a blank placeholder, as all art is here.</summary>
		public void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
		{
			if (string.IsNullOrEmpty(userId))
			{
				completionHandler(null);
				return;
			}
			// No picture is downloaded. The callback gets a new blank 50x50 texture before the
			// call returns, whereas the plugin fetches the picture over the network and answers
			// later.
			completionHandler(new Texture2D(50, 50));
		}
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static event Action<string, string> submitScoreFailedEvent;
		public static event Action<string, bool> unlockAchievementSucceededEvent;
		public static event Action<string, string> unlockAchievementFailedEvent;

		internal static void OnAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
		}

		internal static void OnSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> info)
		{
			if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, info);
		}

		internal static void OnSubmitScoreFailed(string leaderboardId, string error)
		{
			if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error);
		}

		internal static void OnUnlockAchievementSucceeded(string achievementId, bool isNew)
		{
			if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, isNew);
		}

		internal static void OnUnlockAchievementFailed(string achievementId, string error)
		{
			if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(achievementId, error);
		}
	}

	public static class PlayGameServices
	{
		/// <summary>Best score submitted to each leaderboard.</summary>
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static List<string> unlockedAchievements = new List<string>();
		/// <summary>The Play Games screen last shown ("leaderboard ID" or "achievements").</summary>
		public static string shownScreen = null;

		private static string signedInId = null;

		public static bool isSignedIn()
		{
			return signedInId != null && signedInId == SignInAccount.Id;
		}

		/// <summary>
		/// No Play Games sign-in screen appears. With an account set, authenticationSucceededEvent
		/// fires inside this call, rather than after the sign-in flow as on a device.
		/// </summary>
		public static void authenticate()
		{
			signedInId = SignInAccount.Id;
			if (signedInId == null)
			{
				return;
			}
			GPGManager.OnAuthenticationSucceeded(signedInId);
		}

		public static void signOut()
		{
			signedInId = null;
		}

		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			Debug.Log("Play Games: score " + score + " submitted to " + leaderboardId + (isSignedIn() ? "" : ", refused: not signed in"));
			if (!isSignedIn())
			{
				GPGManager.OnSubmitScoreFailed(leaderboardId, "Not signed in");
				return;
			}
			long best;
			bool newBest = !scores.TryGetValue(leaderboardId, out best) || score > best;
			if (newBest)
			{
				scores[leaderboardId] = score;
			}
			Dictionary<string, object> info = new Dictionary<string, object>();
			info["leaderboardId"] = leaderboardId;
			info["score"] = score;
			info["newBest"] = newBest;
			GPGManager.OnSubmitScoreSucceeded(leaderboardId, info);
		}

		/// <summary>
		/// showsCompletionNotification is ignored and no notification is ever shown, unlike the
		/// real service, which shows one when asked to.
		/// </summary>
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Debug.Log("Play Games: achievement " + achievementId + (isSignedIn() ? " unlocked" : " refused: not signed in"));
			if (!isSignedIn())
			{
				GPGManager.OnUnlockAchievementFailed(achievementId, "Not signed in");
				return;
			}
			bool isNew = !unlockedAchievements.Contains(achievementId);
			if (isNew)
			{
				unlockedAchievements.Add(achievementId);
			}
			GPGManager.OnUnlockAchievementSucceeded(achievementId, isNew);
		}

		/// <summary>
		/// No Play Games screen opens, as it would on a device. The stub only records the screen in
		/// shownScreen and logs the best score, so checks read shownScreen instead.
		/// </summary>
		public static void showLeaderboard(string leaderboardId)
		{
			shownScreen = "leaderboard " + leaderboardId;
			Debug.Log("Play Games: leaderboard " + leaderboardId + " shown, best score " + (scores.ContainsKey(leaderboardId) ? scores[leaderboardId].ToString() : "none"));
		}

		public static void showAchievements()
		{
			shownScreen = "achievements";
			Debug.Log("Play Games: achievements shown, unlocked: " + (unlockedAchievements.Count == 0 ? "none" : string.Join(", ", unlockedAchievements)));
		}
	}
}

public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	/// <summary>The GameCircle overlay last shown ("leaderboards" or "achievements").</summary>
	public static string shownOverlay = null;

	private static string playerId = null;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		playerId = SignInAccount.Id;
		SignInAnswer.Later(delegate ()
		{
			if (playerId == null)
			{
				if (ServiceNotReadyEvent != null) ServiceNotReadyEvent("No Amazon account on this device");
				return;
			}
			if (ServiceReadyEvent != null) ServiceReadyEvent();
		});
	}

	public static bool IsServiceReady()
	{
		return playerId != null && playerId == SignInAccount.Id;
	}
}

public static class AGSLeaderboardsClient
{
	public static event Action<string> SubmitScoreSucceededEvent;
	public static event Action<string, string> SubmitScoreFailedEvent;

	/// <summary>Best score submitted to each leaderboard.</summary>
	public static Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void SubmitScore(string leaderboardId, long score)
	{
		Debug.Log("GameCircle: score " + score + " submitted to " + leaderboardId + (AGSClient.IsServiceReady() ? "" : ", refused: service not ready"));
		if (!AGSClient.IsServiceReady())
		{
			if (SubmitScoreFailedEvent != null) SubmitScoreFailedEvent(leaderboardId, "Service not ready");
			return;
		}
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best)
		{
			scores[leaderboardId] = score;
		}
		if (SubmitScoreSucceededEvent != null) SubmitScoreSucceededEvent(leaderboardId);
	}

	/// <summary>
	/// No GameCircle overlay appears. Only shownOverlay is set and the best scores are logged.
	/// </summary>
	public static void ShowLeaderboardsOverlay()
	{
		AGSClient.shownOverlay = "leaderboards";
		Debug.Log("GameCircle: leaderboards shown, best scores: " + (scores.Count == 0 ? "none" : string.Join(", ", scores)));
	}
}

public static class AGSAchievementsClient
{
	public static event Action<string> UpdateAchievementSucceededEvent;
	public static event Action<string, string> UpdateAchievementFailedEvent;

	/// <summary>Progress (percent) reached by each achievement.</summary>
	public static Dictionary<string, float> progress = new Dictionary<string, float>();

	public static void UpdateAchievementProgress(string achievementId, float percentComplete)
	{
		Debug.Log("GameCircle: achievement " + achievementId + " at " + percentComplete + "%" + (AGSClient.IsServiceReady() ? "" : ", refused: service not ready"));
		if (!AGSClient.IsServiceReady())
		{
			if (UpdateAchievementFailedEvent != null) UpdateAchievementFailedEvent(achievementId, "Service not ready");
			return;
		}
		float reached;
		if (!progress.TryGetValue(achievementId, out reached) || percentComplete > reached)
		{
			progress[achievementId] = percentComplete;
		}
		if (UpdateAchievementSucceededEvent != null) UpdateAchievementSucceededEvent(achievementId);
	}

	public static void ShowAchievementsOverlay()
	{
		AGSClient.shownOverlay = "achievements";
		Debug.Log("GameCircle: achievements shown, progress: " + (progress.Count == 0 ? "none" : string.Join(", ", progress)));
	}
}

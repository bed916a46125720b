// Stands in for the game's server (user state, device tokens, error reports, receipt check): a small HTTP server on 127.0.0.1.
// It keeps its users in one file (setting GAME_SERVER_USERS; default GameServerUsers.json in the working folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// Paths under the base URL:
///   GET  user/get_xp/{userId}/{version}    xp and level of a stored user
///   GET  user/get_u/{userId}/{version}     stored state of a user
///   POST user/ins_u/{userId}/{queryType}   store a user's state (queryType 0 creates, 1 updates)
///   POST devicetoken                       register a device token
///   POST errors                            keep an error report
///   POST iap                               receipt check: always refused
///   POST iapsubmit                         receipt submission: always refused
/// Answers are JSON: {"error": "", "status": "S1", "data": {...}}; a non-empty error is a refusal.
/// </summary>
public static class GameServer
{
	public class User
	{
		public string data;
		public int xp;
		public int level;
	}

	/// <summary>Lock this while reading the lists below from another thread.</summary>
	public static readonly object sync = new object();
	public static Dictionary<string, User> users = new Dictionary<string, User>();
	public static List<Dictionary<string, string>> errorReports = new List<Dictionary<string, string>>();
	public static List<Dictionary<string, string>> receiptChecks = new List<Dictionary<string, string>>();

	public static string url = null;
	private static string usersFile;

	private static HttpListener listener;
	private static Thread thread;

	/// <summary>Starts the server on 127.0.0.1:port with the users kept in its file, and gives back its base URL.</summary>
	public static string Start(int port)
	{
		Stop();
		usersFile = Environment.GetEnvironmentVariable("GAME_SERVER_USERS") ?? "GameServerUsers.json";
		lock (sync)
		{
			users = File.Exists(usersFile) ? JsonConvert.DeserializeObject<Dictionary<string, User>>(File.ReadAllText(usersFile)) : new Dictionary<string, User>();
			errorReports.Clear();
			receiptChecks.Clear();
		}
		url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		HttpListener running = listener;
		thread = new Thread(delegate () { Serve(running); });
		thread.IsBackground = true;
		thread.Start();
		return url;
	}

	public static void Stop()
	{
		if (listener == null)
		{
			return;
		}
		listener.Close();
		thread.Join();
		listener = null;
		thread = null;
		url = null;
	}

	private static void Serve(HttpListener running)
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = running.GetContext();
			}
			catch (Exception)
			{
				return; // closed
			}
			Answer(context);
		}
	}

	private static void Answer(HttpListenerContext context)
	{
		int code = 200;
		string body;
		try
		{
			string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
			Dictionary<string, string> form = ReadForm(context.Request);
			lock (sync)
			{
				body = Route(path, form);
			}
			if (body == null)
			{
				code = 404;
				body = "not found";
			}
		}
		catch (Exception e)
		{
			code = 500;
			body = e.Message;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		try
		{
			context.Response.StatusCode = code;
			context.Response.ContentType = code == 200 ? "application/json" : "text/plain";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
		catch (Exception)
		{
			// the client went away
		}
	}

	private static string Route(string[] path, Dictionary<string, string> form)
	{
		string first = path[0];
		if (first == "user" && path.Length >= 3)
		{
			if (path[1] == "get_xp") return GetXp(path[2]);
			if (path[1] == "get_u") return GetUser(path[2]);
			if (path[1] == "ins_u" && path.Length >= 4) return InsertUser(path[2], path[3], form);
		}
		else if (first == "devicetoken" && path.Length == 1)
		{
			return SetDeviceToken(form);
		}
		else if (first == "errors" && path.Length == 1)
		{
			errorReports.Add(form);
			return Reply("", "S1", null);
		}
		else if (first == "iap" && path.Length == 1)
		{
			receiptChecks.Add(form);
			return Reply("E12", "S2", null); // invalid receipt
		}
		else if (first == "iapsubmit" && path.Length == 1)
		{
			receiptChecks.Add(form);
			return Reply("E2", "S2", null); // receipt not accepted
		}
		return null;
	}

	private static string GetXp(string userId)
	{
		User user;
		if (!users.TryGetValue(userId, out user))
		{
			return Reply("E10", "S2", null); // no such user
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["u_xp"] = user.xp;
		data["u_level"] = user.level;
		return Reply("", "S1", data);
	}

	private static string GetUser(string userId)
	{
		User user;
		if (!users.TryGetValue(userId, out user))
		{
			return Reply("E10", "S2", null);
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["data_type"] = "json";
		data["user_data"] = user.data;
		return Reply("", "S1", data);
	}

	private static string InsertUser(string userId, string queryType, Dictionary<string, string> form)
	{
		string data;
		if (!form.TryGetValue("data", out data) || data == "")
		{
			return Reply("E3", "S2", null); // parameters missing
		}
		bool exists = users.ContainsKey(userId);
		if (queryType == "0" && exists)
		{
			return Reply("E4", "S3", null); // user already created
		}
		if (queryType != "0" && !exists)
		{
			return Reply("E10", "S2", null);
		}
		User user = new User();
		user.data = data;
		user.xp = ToInt(form, "xp");
		user.level = ToInt(form, "level");
		users[userId] = user;
		File.WriteAllText(usersFile, JsonConvert.SerializeObject(users));
		return Reply("", "S1", null);
	}

	private static string SetDeviceToken(Dictionary<string, string> form)
	{
		string token = Field(form, "device_token");
		if (token == "")
		{
			return Reply("E3", "S2", null);
		}
		return Reply("", "S1", null);
	}

	private static string Reply(string error, string status, Dictionary<string, object> data)
	{
		Dictionary<string, object> reply = new Dictionary<string, object>();
		reply["error"] = error;
		reply["status"] = status;
		if (data != null)
		{
			reply["data"] = data;
		}
		return JsonConvert.SerializeObject(reply);
	}

	private static string Field(Dictionary<string, string> form, string name)
	{
		string value;
		return form.TryGetValue(name, out value) && value != null ? value : "";
	}

	private static int ToInt(Dictionary<string, string> form, string name)
	{
		int value;
		return int.TryParse(Field(form, name), out value) ? value : 0;
	}

	#region Form

	/// <summary>Reads the posted form (application/x-www-form-urlencoded, as WWWForm posts it).</summary>
	private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		if (!request.HasEntityBody)
		{
			return form;
		}
		string body;
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}
		foreach (string pair in body.Split('&'))
		{
			if (pair == "") continue;
			int eq = pair.IndexOf('=');
			string name = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			form[WebUtility.UrlDecode(name)] = WebUtility.UrlDecode(value);
		}
		return form;
	}

	#endregion
}

/*
 * Holds the game's error codes, quest key ids, receipt environment id and game server addresses;
 * each address is built on every read from the GAME_SERVER_URL environment variable, or the local
 * default, plus its own path.
 */
using System;

public static class gConstants
{
	public enum ErrorCodes
	{
		ErrorServerLoadStateNull = 1,
		ErrorServerLoadStateXpLessThanTwo = 2,
		ErrorInServerResponseGetState = 3,
		ParseExceptionInServerResponseGetState = 4,
		InvalidServerResponseGetXp = 5,
		ParseExceptionInServerResponseGetXp = 6,
		ErrorSetStateCreate = 7,
		ErrorSetStateUpdate = 8,
		ErrorSetStateResponseParsing = 9,
		ErrorSetIAPData = 10,
		DeviceTokenExceptionError = 11,
		IAPExceptionError = 12,
		InAppNullExceptionError = 13,
		ErrorPrizeNegativeComsume = 14,
		ErrorPrizeInvalidIdOrNull = 15,
		ErrorPrizePrizeJsonNullOnSave = 16,
		ErrorPrizeInvalidTableId = 17,
		ErrorUpgradesInvalidId = 18,
		ErrorUpgradesJsonNullOnSave = 19,
		ErrorQuestCardInvalideState = 20
	}

	// keys that buy a quest cell at once; any other key is the golden one
	public const int kBronzeKey = 1;
	public const int kSilverKey = 2;

	// receipt check environment sent by debug builds (sandbox)
	public const int BUILD_ENVIRONMENT_ID = 2;

	const string DEFAULT_SERVER_URL = "http://127.0.0.1:8642/";

	/// <summary>
	/// Program starts the local game server on this address's port, so the server and the client
	/// both follow GAME_SERVER_URL.
	/// </summary>
	public static string SERVER_URL_USER
	{
		get { return ServerUrl("user/"); }
	}

	public static string SEND_DEVICE_TOKEN_URL
	{
		get { return ServerUrl("devicetoken"); }
	}

	public static string SERVER_URL_ERRORS
	{
		get { return ServerUrl("errors"); }
	}

	public static string SERVER_URL_IAP
	{
		get { return ServerUrl("iap"); }
	}

	public static string SERVER_URL_IAP_SUBMISSION
	{
		get { return ServerUrl("iapsubmit"); }
	}

	// every game server address comes from the one setting GAME_SERVER_URL
	static string ServerUrl(string path)
	{
		// Read on every get, so each address follows the variable's current value; if it is unset
		// or empty, DEFAULT_SERVER_URL is used.
		string baseUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(baseUrl))
			baseUrl = DEFAULT_SERVER_URL;
		// A missing trailing slash is added, so a base of host:9000 with the path user/ becomes
		// host:9000/user/.
		if (!baseUrl.EndsWith("/"))
			baseUrl += "/";
		return baseUrl + path;
	}
}

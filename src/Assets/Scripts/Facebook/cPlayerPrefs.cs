using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// The old (pre cMasterPrefs) player prefs: fills gPlayer from PlayerPrefs in the old format (mPlayer as XML under
// kPlayerData; mPlayerExt, mPlayerExt2 and mStoredPrizes under their own keys) or from the server's answer,
// for cMasterPrefsConverter to convert; and deletes them once converted.
public static class cPlayerPrefs
{
	const string kPlayerData = "kPlayerData";
	const int kPrizeColors = 3;

	// a fresh install: no old player data was found; cleared by the game after the first prize dropper collect
	public static bool IsDefaultUser = false;

	public static void LoadOldPrefsFromDisk()
	{
		string lPlayerXml = PlayerPrefs.GetString(kPlayerData, string.Empty);
		IsDefaultUser = lPlayerXml == string.Empty;

		gPlayer.storedPrizes = new mStoredPrizes();
		gPlayer.dataExt = new mPlayerExt();
		if (IsDefaultUser)
		{
			gPlayer.data = new mPlayer();
			gPlayer.dataExt.SetDefaultData();
		}
		else
		{
			XmlSerializer lSerializer = new XmlSerializer(typeof(mPlayer));
			StringReader lStringReader = new StringReader(lPlayerXml);
			gPlayer.data = (mPlayer)lSerializer.Deserialize(lStringReader);
			gPlayer.dataExt.Load();
		}

		gPlayer.dataExt2 = new mPlayerExt2();
		gPlayer.dataExt2.Load();
	}

	public static void DeleteOldPrefs()
	{
		PlayerPrefs.DeleteKey(kPlayerData);
		PlayerPrefs.DeleteKey(mPlayerExt.kStoredPrizes);
		mPlayerExt.DeleteExtPrefs();
		mPlayerExt2.DeleteOldExt2Prefs();
	}

	public static void InitializeOldPrefsObjectsIfNull()
	{
		if (gPlayer.data == null)
		{
			gPlayer.data = new mPlayer();
		}
		if (gPlayer.storedPrizes == null)
		{
			gPlayer.storedPrizes = new mStoredPrizes();
		}
		if (gPlayer.dataExt == null)
		{
			gPlayer.dataExt = new mPlayerExt();
		}
		if (gPlayer.dataExt2 == null)
		{
			gPlayer.dataExt2 = new mPlayerExt2();
		}
	}

	/// <summary>
	/// Loads the player's old data saved on the server (the XML answer's mPlayerJson; data is the answer's data).
	/// The stored prizes are loaded before this by gPlayer.storedPrizes.LoadPrizesFromServerResponse.
	/// </summary>
	public static void LoadPrefsFromServerResponse(mPlayerJson jsonPlayer, Dictionary<string, object> data)
	{
		gPlayer.data = jsonPlayer.player;
		gPlayer.dataExt = jsonPlayer.playerExt;
		if (!string.IsNullOrEmpty(jsonPlayer.userId))
		{
			gPlayer.dataExt.userId = jsonPlayer.userId;
		}

		// saved before the jungle table: its prizes are the first table's, in the player data
		if (!gPlayer.dataExt.isUpdatedToJungleTable)
		{
			CopyFirstTablePrizes(gPlayer.data.prize1, gPlayer.storedPrizes.prize1);
			CopyFirstTablePrizes(gPlayer.data.prize2, gPlayer.storedPrizes.prize2);
			CopyFirstTablePrizes(gPlayer.data.prize3, gPlayer.storedPrizes.prize3);
			CopyFirstTablePrizes(gPlayer.data.prize4, gPlayer.storedPrizes.prize4);
			CopyFirstTablePrizes(gPlayer.data.prize5, gPlayer.storedPrizes.prize5);
			CopyFirstTablePrizes(gPlayer.data.prize6, gPlayer.storedPrizes.prize6);
			CopyFirstTablePrizes(gPlayer.data.prize7, gPlayer.storedPrizes.prize7);
			CopyFirstTablePrizes(gPlayer.data.prize8, gPlayer.storedPrizes.prize8);
			CopyFirstTablePrizes(gPlayer.data.prize9, gPlayer.storedPrizes.prize9);
			CopyFirstTablePrizes(gPlayer.data.prize10, gPlayer.storedPrizes.prize10);
			gPlayer.dataExt.isUpdatedToJungleTable = true;
		}

		gPlayer.dataExt2.LoadExt2FromServerResponse(data);
		IsDefaultUser = false;
	}

	static void CopyFirstTablePrizes(mPrizeStored[] oldPrize, mPrizeStored[,] storedPrize)
	{
		for (int lColor = 0; lColor < kPrizeColors; lColor++)
		{
			storedPrize[0, lColor] = oldPrize[lColor];
		}
	}
}

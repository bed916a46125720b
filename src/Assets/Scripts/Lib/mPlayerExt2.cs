/*
 * Keeps one karma type and one karma fill per table in two arrays and restores them from XML
 * strings in PlayerPrefs. When a key is absent, or when LoadExt2FromServerResponse runs, the
 * arrays are rebuilt with MaxTables zeroed slots, and only the slot at gPlayer.dataExt.tableId is
 * seeded from gPlayer.data. That index must already be loaded by mPlayerExt.Load and must be below
 * MaxTables.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class mPlayerExt2
{
    #region FIELDS
	const int MaxTables = 5;
    public bool userLikedUsOnFb = false;

    public int[] karmaTypes = new int[MaxTables];
    public float[] karmaFills = new float[MaxTables];
    #endregion

    #region STORE_PREF_KEYS
    const string kKarmaTypes = "kKarmaTypes";
    const string kKarmaFills = "kKarmaFills";
    const string kUserLikedUsOnFb = "kUserLikedUsOnFb";
    #endregion

    #region CONSTANTS
    /// <summary>
    /// This marker differs from any XML text and is compared with == to detect a missing key.
    /// </summary>
    const string kStringNotFound = "kStringNotFound";
    #endregion

    #region CONSTRUCTORS
    public mPlayerExt2() { }
    #endregion

    #region PUBLIC_METHODS
    public void Load()
    {
		LoadKarmaTypes();
        LoadKarmaFills();
        userLikedUsOnFb = cUtils.LoadBool(kUserLikedUsOnFb);
    }

    private void LoadKarmaTypes()
    {
        string lActiveList_XmlData = PlayerPrefs.GetString(kKarmaTypes, kStringNotFound);

        if (lActiveList_XmlData == kStringNotFound)
        {
            karmaTypes = new int[MaxTables];

            // For example, tableId 1 and karmaType 3 give {0, 3, 0, 0, 0}.
            karmaTypes[gPlayer.dataExt.tableId] = gPlayer.data.karmaType;
        }
        else
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(int[]));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);

            // A stored array replaces the sized one, so its length is whatever was saved, not
            // necessarily MaxTables.
            karmaTypes = (int[])lSerializer.Deserialize(lStringReader);
        }
    }

    private void LoadKarmaFills()
    {
        string lActiveList_XmlData = PlayerPrefs.GetString(kKarmaFills, kStringNotFound);

        if (lActiveList_XmlData == kStringNotFound)
        {
            karmaFills = new float[MaxTables];

            // Only the current table's fill is seeded, and the other slots stay 0.
            karmaFills[gPlayer.dataExt.tableId] = gPlayer.data.karma;
        }
        else
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(float[]));
            System.IO.StringReader lStringReader = new System.IO.StringReader(lActiveList_XmlData);

            karmaFills = (float[])lSerializer.Deserialize(lStringReader);
        }
    }

    public void LoadExt2FromServerResponse(System.Collections.Generic.Dictionary<string, object> user_data)
    {
        SetDefaultData();

		// SetDefaultData has just reallocated both arrays, so every slot except the current
		// table's is 0.
		karmaTypes[gPlayer.dataExt.tableId] = gPlayer.data.karmaType;
        karmaFills[gPlayer.dataExt.tableId] = gPlayer.data.karma;
    }

    public void SetDefaultData()
    {
        karmaTypes = new int[MaxTables];
        karmaFills = new float[MaxTables];
    }
    #endregion

    //DEBUG DATA CLEANERS
    public static void DeleteOldExt2Prefs()
    {
        PlayerPrefs.DeleteKey(kKarmaTypes);
        PlayerPrefs.DeleteKey(kKarmaFills);
        PlayerPrefs.DeleteKey(kUserLikedUsOnFb);
    }
}

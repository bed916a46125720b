using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// The old (pre cMasterPrefs) prize bins of both tables: prizeN[tableId, color] is the count of prize N in that colour.
// Kept in PlayerPrefs (key mPlayerExt.kStoredPrizes) and in the server's answer (same key) as the XML of an int[]
// of every count, in the order prize 1..10, table 0..1, colour 0..2.
public class mStoredPrizes
{
	private const int PrizesCount = 10;
	private const int ColorsCount = 3;

	public mPrizeStored[,] prize1 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize2 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize3 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize4 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize5 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize6 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize7 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize8 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize9 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];
	public mPrizeStored[,] prize10 = new mPrizeStored[mPlayerExt.numberOfTables, ColorsCount];

	public mStoredPrizes() {}

	public void LoadPrizeData()
	{
		SetCounts(PlayerPrefs.GetString(mPlayerExt.kStoredPrizes, string.Empty));
	}

	public void LoadPrizesFromServerResponse(Dictionary<string, object> data)
	{
		string xml = string.Empty;
		if (data.ContainsKey(mPlayerExt.kStoredPrizes))
		{
			xml = data[mPlayerExt.kStoredPrizes].ToString();
		}
		SetCounts(xml);
	}

	// sets every count from the saved XML; none saved: every bin is empty
	private void SetCounts(string xml)
	{
		int[] counts = new int[PrizesCount * mPlayerExt.numberOfTables * ColorsCount];
		if (xml != string.Empty)
		{
			XmlSerializer lSerializer = new XmlSerializer(typeof(int[]));
			StringReader lStringReader = new StringReader(xml);
			counts = (int[])lSerializer.Deserialize(lStringReader);
		}

		int index = 0;
		for (int prizeId = 1; prizeId <= PrizesCount; prizeId++)
		{
			mPrizeStored[,] prize = GetPrize(prizeId);
			for (int tableId = 0; tableId < mPlayerExt.numberOfTables; tableId++)
			{
				for (int color = 0; color < ColorsCount; color++)
				{
					prize[tableId, color].totalCount = counts[index];
					index++;
				}
			}
		}
	}

	private mPrizeStored[,] GetPrize(int prizeId)
	{
		switch (prizeId)
		{
			case 1: return prize1;
			case 2: return prize2;
			case 3: return prize3;
			case 4: return prize4;
			case 5: return prize5;
			case 6: return prize6;
			case 7: return prize7;
			case 8: return prize8;
			case 9: return prize9;
			default: return prize10;
		}
	}
}

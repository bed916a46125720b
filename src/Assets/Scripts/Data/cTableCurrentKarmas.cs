/// <summary>
/// Keeps per-table karma settings in cMasterPrefs.Instance: the chosen karma type in
/// TablesSelectedkarmaTypes and a fill amount in TablesSelectedkarmaFills, both indexed by table
/// id. Setters read the array, change one entry and assign the array back to the property. Types
/// are validated on both read and write, but fills are clamped to 0 to 100 only when read. The
/// ForCurrentTable variants pass cMasterPrefs.Instance.TableId.
/// </summary>
public static class cTableCurrentKarmas
{
    public static int GetKarmaTypeForTable(int tableId)
    {
        int karmaType = cMasterPrefs.Instance.TablesSelectedkarmaTypes[tableId];
        return GetValidatedKarmaTypeForTable(tableId, karmaType);        
    }

    public static int GetKarmaTypeForCurrentTable()
    {
        return GetKarmaTypeForTable(cMasterPrefs.Instance.TableId);
    }

    /// <summary>
    /// The first table accepts types 1 to 5 and falls back to 4; the jungle table accepts 6 to 10
    /// and falls back to 7. For example, type 8 on the first table becomes 4. Other table ids pass
    /// through unchanged.
    /// </summary>
    private static int GetValidatedKarmaTypeForTable(int tableId, int karmaType)
    {
        if (tableId == (int)TableType.TT_First)
        {
            if (karmaType < 1 || karmaType > 5)
            {
                karmaType = 4;
            }
        }

        if (tableId == (int)TableType.TT_Jungle)
        {
            if (karmaType < 6 || karmaType > 10)
            {
                karmaType = 7;
            }
        }

        return karmaType;
    }

    public static void SetKarmaTypeForTable(int tableId, int karmaType)
    {
        int[] tablesWithKarmaTypes = cMasterPrefs.Instance.TablesSelectedkarmaTypes;
        tablesWithKarmaTypes[tableId] = GetValidatedKarmaTypeForTable(tableId, karmaType);
        cMasterPrefs.Instance.TablesSelectedkarmaTypes = tablesWithKarmaTypes;
    }

    public static void SetKarmaTypeForCurrentTable(int karmaType)
    {
        SetKarmaTypeForTable(cMasterPrefs.Instance.TableId, karmaType);
    }

    public static float GetKarmaFillForTable(int tableId)
    {
        float karmaFill = cMasterPrefs.Instance.TablesSelectedkarmaFills[tableId];

        if (karmaFill < 0)
        {
            karmaFill = 0;
        }
        else if (karmaFill > 100)
        {
            karmaFill = 100;
        }

        return karmaFill;
    }

    public static float GetKarmaFillForCurrentTable()
    {
        return GetKarmaFillForTable(cMasterPrefs.Instance.TableId);
    }

    public static void SetKarmaFillForTable(int tableId, float karma)
    {
        float[] aKarmaFillArray = cMasterPrefs.Instance.TablesSelectedkarmaFills;
        aKarmaFillArray[tableId] = karma;
        cMasterPrefs.Instance.TablesSelectedkarmaFills = aKarmaFillArray;
    }

    public static void SetKarmaFillForCurrentTable(float karma)
    {
        SetKarmaFillForTable(cMasterPrefs.Instance.TableId, karma);
    }

    /// <summary>
    /// Starts from the clamped fill but stores the sum unclamped. For example, 95 plus 10 stores
    /// 105, which reads back as 100.
    /// </summary>
    public static void UpdateKarmaFillForTable(int tableId, float delta)
    {
        float karmaFill = GetKarmaFillForTable(tableId);
        SetKarmaFillForTable(tableId, (karmaFill + delta));
    }

    public static void UpdateKarmaFillForCurrentTable(float delta)
    {
        UpdateKarmaFillForTable(cMasterPrefs.Instance.TableId, delta);
    }
}

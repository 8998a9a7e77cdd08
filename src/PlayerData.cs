using UnityEngine;

/// <summary>
/// The player's saved progress in PlayerPrefs: upgrade levels, worn items, best stars of each level and money.
/// </summary>
public class PlayerData
{
    public const int PowerLevel = 0;
    public const int RadiusLevel = 1;
    public const int PreciseLevel = 2;

    // Upgrades start at the first level of attributes.csv.
    private const int FirstAttributeLevel = 1;

    private static PlayerData s_share = null;

    public static PlayerData Instance()
    {
        if (s_share == null)
        {
            s_share = new PlayerData();
        }
        return s_share;
    }

    public int GetPowerLevel()
    {
        return PlayerPrefs.GetInt("power_level", FirstAttributeLevel);
    }

    public int GetRadiusLevel()
    {
        return PlayerPrefs.GetInt("radius_level", FirstAttributeLevel);
    }

    public int GetPreciseLevel()
    {
        return PlayerPrefs.GetInt("precise_level", FirstAttributeLevel);
    }

    public int GetEquipedCloth()
    {
        return PlayerPrefs.GetInt("equiped_cloth", ItemConfigs.Instance().m_defaultCloth);
    }

    public int GetEquipedShoe()
    {
        return PlayerPrefs.GetInt("equiped_shoe", ItemConfigs.Instance().m_defaultShoe);
    }

    /// <summary>
    /// Indexed by PowerLevel, RadiusLevel and PreciseLevel: the [0] and [1] bonus of each, summed over the
    /// worn cloth, shoe and action.
    /// </summary>
    public float[][] GetEquipedAttributes()
    {
        float[][] adds = { new float[2], new float[2], new float[2] };
        int action = PlayerPrefs.GetInt("equiped_action", ItemConfigs.Instance().m_defaultAction);
        foreach (int itemID in new int[] { GetEquipedCloth(), GetEquipedShoe(), action })
        {
            ItemConfig item = ItemConfigs.Instance().GetItemConfig(itemID);
            if (item == null)
                continue;
            float[][] bonus = { item.m_power, item.m_radius, item.m_precises };
            for (int i = 0; i < adds.Length; ++i)
            {
                adds[i][0] += bonus[i][0];
                adds[i][1] += bonus[i][1];
            }
        }
        return adds;
    }

    /// <summary>
    /// Keeps the best stars of a level.
    /// </summary>
    public void UpdateLevelPoint(int level, int star)
    {
        string key = "level_point_" + level;
        if (star > PlayerPrefs.GetInt(key, 0))
        {
            PlayerPrefs.SetInt(key, star);
        }
    }

    public void DeltaMoney(int delta)
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money", 0) + delta);
    }
}

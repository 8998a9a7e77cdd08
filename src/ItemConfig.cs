/*
 * Parses item rows (actions, clothes and shoes) from the "configs/itemConfig" CSV and indexes them
 * by id. The index is built in a shared instance that is created on the first Instance() call.
 * Init() skips the header row and rows with an empty id. It stores each parsed item in one table
 * for all items and files it by type into the cloth, shoe or action table. For each type it
 * records a default item, which is the one that costs neither money nor ads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;



public class ItemConfig
{
    public int m_id;                
    public int m_type;              
    public string m_name;           
    public int m_actionID;          
    public float[] m_power;         
    public float[] m_radius;        
    public float[] m_precises;      
    public int m_powerUI;           
    public int m_radiusUI;          
    public int m_precisesUI;        
    public int m_money;             
    public int m_adCount;           
    public string m_iconPath;       
    public string m_modelPath;      

    public ItemConfig()
    {
        
    }
    public enum ItemType
    {
        T_ACTION = 0,
        T_CLOTH = 1,
        T_SHOE = 2,

        T_DefaultClothID = 101,

    }

    /// <summary>
    /// Columns, in order: id, type, name, three "min-max" ranges for power, radius and precision, a
    /// three-part UI string, money cost, ad count, icon path and model path. Fewer than eleven
    /// cells returns false, while a malformed number throws.
    /// </summary>
    public bool readFromCsvRow(List<string> row)
    {
        if (row.Count < 11)
            return false;

        m_id = int.Parse(row[0]);
        m_type = int.Parse(row[1]);
        m_name = row[2];
        if (m_type == (int)ItemType.T_ACTION)
        {
            // For action items the name cell holds the numeric action id, so it must be an integer
            // or Parse throws.
            m_actionID = int.Parse(m_name);
        }

        // Turns "a-b" into a two-element array, e.g. "0.5-1.2" gives [0.5, 1.2]. Because '-' is
        // the separator, a negative bound cannot be written, and any pieces after the second are
        // ignored.
        ProcessStr parsePair = (str) =>
            {
                float[] pair = new float[2];
                string[] strKV = str.Split('-');
                pair[0] = float.Parse(strKV[0], CultureInfo.InvariantCulture);
                pair[1] = float.Parse(strKV[1], CultureInfo.InvariantCulture);
                return pair;
            };
        m_power = parsePair(row[3]);
        m_radius = parsePair(row[4]);
        m_precises = parsePair(row[5]);

        // Column 6 holds three dash-separated integers, e.g. "3-2-4" sets the power, radius and
        // precision UI values to 3, 2 and 4.
        string[] strKV = row[6].Split('-');
        m_powerUI = int.Parse(strKV[0]);
        m_radiusUI = int.Parse(strKV[1]);
        m_precisesUI = int.Parse(strKV[2]);


        m_money = int.Parse(row[7]);
        m_adCount = int.Parse(row[8]);
        m_iconPath = row[9];
        m_modelPath = row[10];

        return true;
    }
    private delegate float[] ProcessStr(string str);
}
public class ItemConfigs
{
    private static ItemConfigs s_share = null;

    private Dictionary<int, ItemConfig> m_itemConfigs = new Dictionary<int, ItemConfig>();
    private Dictionary<int, ItemConfig> m_clothConfigs = new Dictionary<int, ItemConfig>();
    private Dictionary<int, ItemConfig> m_shoeConfigs = new Dictionary<int, ItemConfig>();
    private Dictionary<int, ItemConfig> m_actionConfigs = new Dictionary<int, ItemConfig>();

    private int m_clothCount = 0;
    private int m_shoeCount = 0;
    private int m_actionCount = 0;
    public int m_defaultAction = 0;
    public int m_defaultCloth = 0;
    public int m_defaultShoe = 0;
    public ItemConfigs()
    {

    }

    public static ItemConfigs Instance()
    {
        if (s_share == null)
        {
            s_share = new ItemConfigs();
            s_share.Init();
        }

        return s_share;
    }

    public void Init()
    {
        List<List<string>> data
            = CSVFileHelper.Parse("configs/itemConfig", false);

        if (data == null)
        {
            Debug.LogError("itemConfig config load err!");
            return;
        }

        // Row 0 is a header and is skipped.
        for (int i = 1; i < data.Count; ++i)
        {
            List<string> row = data[i];
            if (row[0] == string.Empty)
            {
                Debug.Log(string.Format("itemConfig row {0} invalid!", i));
                continue;
            }

            ItemConfig itemCfg = new ItemConfig();
            if (!itemCfg.readFromCsvRow(row))
                Debug.LogError(string.Format("item row {0} error!", i));
            else
            {
                // Every accepted row goes into the main table, but only types 0, 1 and 2 go into a
                // typed table. A repeated id replaces the earlier entry while the per-type count
                // still grows.
                this.m_itemConfigs[itemCfg.m_id] = itemCfg;
                if (itemCfg.m_type == (int)ItemConfig.ItemType.T_CLOTH)
                {
                    m_clothCount++;
                    m_clothConfigs[itemCfg.m_id] = itemCfg;
                    // If several free rows of one type exist, the last one read wins. If none
                    // exists, the default stays 0.
                    if (itemCfg.m_money == 0 && itemCfg.m_adCount == 0)
                    {
                        this.m_defaultCloth = itemCfg.m_id;
                    }
                }
                else if (itemCfg.m_type == (int)ItemConfig.ItemType.T_SHOE)
                {
                    m_shoeCount++;
                    m_shoeConfigs[itemCfg.m_id] = itemCfg;
                    if (itemCfg.m_money == 0 && itemCfg.m_adCount == 0)
                    {
                        this.m_defaultShoe = itemCfg.m_id;
                    }
                }
                else if (itemCfg.m_type == (int)ItemConfig.ItemType.T_ACTION)
                {
                    m_actionCount++;
                    m_actionConfigs[itemCfg.m_id] = itemCfg;
                    if (itemCfg.m_money == 0 && itemCfg.m_adCount == 0)
                    {
                        this.m_defaultAction = itemCfg.m_id;   
                    }
                }
            }
        }
    }

    public ItemConfig GetItemConfig(int itemID)
    {
        if (this.m_itemConfigs.ContainsKey(itemID))
        {
            return this.m_itemConfigs[itemID];
        }
        return null;
    }

    public int GetClothCount()
    {
        return this.m_clothCount;
    }
    /// <summary>
    /// Returns the live dictionary, so a caller that changes it changes the shared table; the shoe
    /// and action getters work the same way.
    /// </summary>
    public Dictionary<int, ItemConfig> GetClothConfigs()
    {
        return this.m_clothConfigs;
    }

    public int GetShoeCount()
    {
        return this.m_shoeCount;
    }
    public Dictionary<int, ItemConfig> GetShoeConfigs()
    {
        return this.m_shoeConfigs;
    }

    public int GetActionCount()
    {
        return this.m_actionCount;
    }
    public Dictionary<int, ItemConfig> GetActionConfigs()
    {
        return this.m_actionConfigs;
    }
}

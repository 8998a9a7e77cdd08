/*
 * Loads per-level attribute rows from the "configs/attributes" CSV into a shared table keyed by
 * level. The table is built on the first call to Instance(), which runs Init(). Init() skips the
 * header row and rows with an empty first cell, then hands each remaining row to readFromCsvRow.
 * Only rows that parse and pass the non-negative checks are stored. A lookup for a level that is
 * not in the table returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;


public class AttributesConfig
{
    public int m_level; 
    public float m_speedMin; 
    public float m_speedMax;
    public float m_horizontalRadius;
    public float m_verticalRadius;
    public float m_horizontalPrecise;
    public float m_verticalPrecise;
    public int m_updateNeedMoney;

    public AttributesConfig()
    {
    }

    /// <summary>
    /// Expects at least eight cells in this order: level, minimum speed, maximum speed, horizontal
    /// radius, vertical radius, horizontal precision, vertical precision and upgrade cost. Fewer
    /// cells or an empty level cell return false, but a cell that is not a number throws from
    /// Parse.
    /// </summary>
    public bool readFromCsvRow(List<string> row)
    {
        if (row.Count < 8)
            return false;

        if (row[0] == string.Empty)
            return false;

        m_level = int.Parse(row[0]);
        // Floats are parsed with the invariant culture, so "1.5" reads the same on devices whose
        // locale uses a comma for decimals.
        m_speedMin = float.Parse(row[1], CultureInfo.InvariantCulture);
        m_speedMax = float.Parse(row[2], CultureInfo.InvariantCulture);
        m_horizontalRadius = float.Parse(row[3], CultureInfo.InvariantCulture);
        m_verticalRadius = float.Parse(row[4], CultureInfo.InvariantCulture);
        m_horizontalPrecise = float.Parse(row[5], CultureInfo.InvariantCulture);
        m_verticalPrecise = float.Parse(row[6], CultureInfo.InvariantCulture);
        m_updateNeedMoney = int.Parse(row[7]);

        // A single negative value rejects the whole row, even though every field has already been
        // assigned.
        if(m_level < 0 || 
            m_speedMin < 0 ||
            m_speedMax < 0 ||
            m_horizontalRadius < 0 ||
            m_verticalRadius < 0 ||
            m_horizontalPrecise < 0 ||
            m_verticalPrecise < 0 ||
            m_updateNeedMoney < 0)
        return false;

        return true;
    }
}

public class AttributesConfigs
{
	private static AttributesConfigs s_share = null;

	private int m_count = 0;
    private Dictionary<int, AttributesConfig> m_attributesCfgs = new Dictionary<int, AttributesConfig>();

	public AttributesConfigs()
	{
        
	}

	public static AttributesConfigs Instance()
	{
		if (s_share == null)
		{
			s_share = new AttributesConfigs();
			s_share.Init();
		}

		return s_share;
	}
    private void Init()
	{
        List<List<string>> data
			= CSVFileHelper.Parse("configs/attributes", false);

		// On a failed load the shared instance stays empty, and s_share is already set, so later
		// Instance() calls do not retry the load.
		if(data == null)
		{
            Debug.LogError("config load err!");
			return;
		}
      
		for (int i = 1; i < data.Count; ++i)
		{
            List<string> row = data[i];
            if (row[0] == string.Empty) {
                Debug.Log(string.Format("attributes row {0} invalid!", i));
				continue;
			}

            AttributesConfig att = new AttributesConfig();
            if(!att.readFromCsvRow(row))
                Debug.LogError(string.Format("attributes row {0} error!", i));
            else
            {
                // A repeated level overwrites the earlier entry but still increments m_count, so
                // the count measures accepted rows rather than distinct levels.
                m_count++;
                m_attributesCfgs[att.m_level] = att;
            }
		}
	}

    public AttributesConfig GetAttributeConfig(int level)
    {
        if (m_attributesCfgs.ContainsKey(level))
        {
            return m_attributesCfgs[level];
        }
        return null;
    }

    public int GetLevelCount()
    {
        return this.m_count;
    }

}

/*
 * Loads level settings from the "configs/level" CSV once, on the first Instance() call, and serves
 * them by id. Init skips the header row and parses each later row into a LevelConfig, dropping
 * rows that are too short or fail ReadFromString or Check. Ids 10000 and 20000 go into a
 * dictionary keyed by id; all other levels are appended to a list. GetLevelConfig uses the
 * dictionary for those two ids and otherwise indexes the list, so an ordinary id is a position
 * among accepted rows, not the column 0 value.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConfigs {
	public const int SpecialLevel10000 = 10000; //second level 10000
	public const int SpecialLevel20000 = 20000; //second level 20000
	private static LevelConfigs s_share = null;
	
	public const int TypeTimeLimit = 1;
	public const int TypeCountLimit = 2;

	public Dictionary<int,LevelConfig> m_spLevelCfgs = new Dictionary<int, LevelConfig>();//特殊关的配置
	public List<LevelConfig> m_levelConfigs = new List<LevelConfig>();
	
	public LevelConfigs() {
		
	}
	
	public static LevelConfigs Instance() {
		if (s_share == null) {
			s_share = new LevelConfigs();
			s_share.Init();
		}
		return s_share;
	}
	
	void Init() {
		List<List<string >> rows = CSVFileHelper.Parse ("configs/level", false);
		if (rows == null) {
			Debug.LogError ("config load err!");
			return;
		}

		// Starts at 1 to skip the header row.
		for(int i= 1; i < rows.Count; i++)
		{
			List<string> cols = rows[i];
			// Eleven columns are required, although only columns 0 to 8 are read.
			if(cols.Count < 11)
			{
				Debug.LogError(string.Format("row {0}, count:{1} can't match", i, cols.Count));
				continue;
			}

			LevelConfig cfg = new LevelConfig();
			cfg.m_level = int.Parse(cols[0]);
			cfg.m_type = int.Parse(cols[1]);
			cfg.m_starCon[0] = int.Parse(cols[2]);
			cfg.m_starCon[1] = int.Parse(cols[3]);
			cfg.m_starCon[2] = int.Parse(cols[4]);
			cfg.m_goalCount = int.Parse(cols[5]);
			if(!cfg.ReadFromString(cols[6]))
			{
				Debug.LogError(string.Format("row {0}, fill shoot pos wall count err!", i));
				continue;
			}

			cfg.m_keeperAILevel = int.Parse(cols[7]);
			cfg.m_reward = int.Parse(cols[8]);
			if(!cfg.Check())
			{
				Debug.LogError(string.Format("row {0}, fill err!", i));
				continue;
			}

			//special level
			if (cfg.m_level == SpecialLevel10000 || cfg.m_level == SpecialLevel20000) {
				// Dictionary.Add throws if the same special id appears in two rows.
				m_spLevelCfgs.Add (cfg.m_level, cfg);
			} else {
				m_levelConfigs.Add(cfg);
			}
		}
	}

	public int GetLevelCount()
	{
		return m_levelConfigs.Count;
	}

	public LevelConfig GetLevelConfig(int levelID)
	{
		//special level
		if (levelID == SpecialLevel10000 || levelID == SpecialLevel20000) {
			// The indexer throws if that special row was missing or rejected, rather than
			// returning null like the branch below.
			return m_spLevelCfgs [levelID];
		} else {
			if (levelID < 0 || levelID >= m_levelConfigs.Count) {
				Debug.LogError (string.Format ("no found {0} level configs!", levelID));
				return null;
			}

			// Rejected rows shift positions: if the second data row fails Check, the third row's
			// config ends up at index 1.
			return m_levelConfigs [levelID];
		}
	}
}

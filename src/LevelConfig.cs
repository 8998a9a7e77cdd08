/*
 * Describes a level: its type, star thresholds, goal count, keeper AI level, reward and a list of
 * shooting positions. Each shooting position is parsed from a "type-distance-walls" string, and a
 * level holds several of them joined by ';'. Check() validates the scalar fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ShootPosWallCfg
{
    public int m_posType = 0;
    public int m_distance = 0;
    public int m_wallCount = 0;

    public ShootPosWallCfg()
    {
        
    }
    // 0 - 20 - 3
    // -3 -  0 -3
    // -3 - 11 -3
    // -3 - 11 -3
    public bool ReadFromString(string stream)
    {
        // Expects exactly three dash-separated integers, and int.Parse accepts surrounding spaces.
        // For example, "1 - 15 - 2" gives position type 1, distance 15 and two walls. The type
        // must be 0 to 3, and the distance must be either 0 or at least 11.
        string[] kvs = stream.Split('-');
        if (kvs.Length != 3)
        {
            return false;
        }
        m_posType = int.Parse(kvs[0]);
        m_distance = int.Parse(kvs[1]);
        m_wallCount = int.Parse(kvs[2]);
        if (m_posType < 0 || m_posType > 3 || 
            (m_distance != 0 && m_distance < 11) ||
            m_wallCount < 0)
        {
            return false;
        }

        return true;
    }
}

public class LevelConfig
{
    public int m_level = 0;
    public int m_type = 0;
    public int[] m_starCon = new int[3];
    public int m_goalCount = 0;
    public int m_keeperAILevel = 0;
    public int m_reward = 0;

    public List<ShootPosWallCfg> m_shootPosInfo = new List<ShootPosWallCfg>();

    public LevelConfig()
    {
   
    }

    // 0 - 20 - 3 ; -3 - 0 -3; -3 - 11 -3; -3 - 11 -3
    public bool ReadFromString(string stream)
    {
        // A trailing ';' leaves an empty piece that fails to parse. On a failure, entries already
        // added remain in m_shootPosInfo.
        string[] shotPosArr = stream.Split(';');
        foreach (var item in shotPosArr)
        {
            ShootPosWallCfg wallCfg = new ShootPosWallCfg();
            if (!wallCfg.ReadFromString(item))
            {
                return false;
            }
            this.m_shootPosInfo.Add(wallCfg);
        }
        return true;
    }

    public bool Check()
    {
        // Star thresholds, goal count and keeper AI level must all be positive, with the AI level
        // at most 13, and the reward must not be negative.
        if (this.m_level <= 0 || 
            (this.m_type != LevelConfigs.TypeTimeLimit && this.m_type != LevelConfigs.TypeCountLimit)||
            this.m_starCon[0] <= 0 || 
            this.m_starCon[1] <= 0 || 
            this.m_starCon[2] <= 0 || 
            this.m_goalCount <= 0 || 
            this.m_keeperAILevel <= 0 || 
            this.m_keeperAILevel > 13 ||
            m_reward < 0)
        {
            return false;
        }
        return true;
    }
}

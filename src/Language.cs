/*
 * Keeps a key-to-strings localisation table loaded from "configs/language" and picks column 0 or 1
 * to answer GetValue. The column index is 1 for Chinese system languages and 0 otherwise, and a
 * saved "local_language" preference overrides it. Unknown keys return an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Language
{
    private static Language s_share = null;
    private int m_localIndex;
  
    private Dictionary<string, List<string>> m_languages = new Dictionary<string, List<string>>();

    public Language()
	{
      
	}

    public static Language Instance()
	{
		if (s_share == null)
		{
			s_share = new Language();
			s_share.Init();
		}

		return s_share;
	}

	public void Init()
	{
        List<List<string>> data
			= CSVFileHelper.Parse("configs/language", true);

		if(data == null)
		{
            Debug.LogError("language config load err!");
			return;
		}
      
		for (int i = 1; i < data.Count; ++i)
		{
            List<string> row = data[i];
            // Only rows with exactly three cells are kept. Once the key is removed, the list holds
            // the index 0 ("en") string and the index 1 ("cn") string. A repeated key makes Add
            // throw.
            if (row[0] == string.Empty || row.Count != 3)
            {
                Debug.Log(string.Format("language row {0} invalid!", i));
				continue;
			}
            String key = row[0];
            row.RemoveAt(0);

            m_languages.Add(key, row);
		}

        m_localIndex = 0;
        if (Application.systemLanguage == SystemLanguage.Chinese 
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
            m_localIndex = 1;
        }

        if (PlayerPrefs.HasKey("local_language")) {
            m_localIndex = PlayerPrefs.GetInt("local_language");
            //防止修改版本后出现无法运行问题
            m_localIndex = Mathf.Clamp(m_localIndex, 0, 1);
        }

	}

    public string GetValue(string key)
    {
        if( m_languages.ContainsKey(key) )
        {
            return m_languages[key][m_localIndex];
        }
        return string.Empty;
    }

    public int GetLanguageIndex()
    {
        return m_localIndex;
    }


    //en / cn
    public void SetLanguage(string language)
    {
        // Only the saved preference changes here. m_localIndex, and therefore GetValue, keeps the
        // old language until Init runs again, while GetLanguage reads the preference and reports
        // the new choice at once.
        if (language == "en") {
            PlayerPrefs.SetInt("local_language", 0);
        } else {
            PlayerPrefs.SetInt("local_language", 1);
        }
    }
    public string GetLanguage()
    {
        int index = this.m_localIndex;
        if (PlayerPrefs.HasKey("local_language")) {
            index = PlayerPrefs.GetInt("local_language");
        }

        // Reads the raw preference without clamping, so any saved value other than 0 reports "cn".
        return index == 0 ? "en" : "cn";
    }
}

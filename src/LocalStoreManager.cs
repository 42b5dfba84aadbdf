/*
 * Persists settings and progress in PlayerPrefs as seven ints under the keys save_key_0 to
 * save_key_6. Save and Load walk saveIndex in the same order, so any new value must be added at
 * the same position in both. Init must run before either one, since it binds the DataModel.
 */
using UnityEngine;

public class LocalStoreManager : SingleInstance<LocalStoreManager>
{
	private const string SAVE_KEY = "save_key_{0}";
	
	// 摇一摇开关状态
	public int shakeState = 1;

	private DataModel model;
	
	private int saveIndex = 0;
	public int language;
	public int loginCount = 1;      //1：第一次 2：第二次 3：第3，4，5，... 次
	public int music = 1;           //1:开，0关
	public int sound = 1;           //1:开，0关

    public void Init()
	{
		model = SingleInstance<DataModel>.Instance;
		
		Load();
	}
	
	public void Save()
	{
		saveIndex = 0;
		
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.currentLevel);
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), model.bestScore);

		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), loginCount);
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), shakeState);
		
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), language);
		
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), music);
		PlayerPrefs.SetInt(string.Format(SAVE_KEY, saveIndex++), sound);

        PlayerPrefs.Save ();
	}
	
	public void Load()
	{
        saveIndex = 0;

        model.currentLevel = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), -1);
        if(model.currentLevel == -1)
        {
            model.currentLevel = 1;
        }

		model.bestScore = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 0);

		// The stored count is raised on every Load. With nothing saved, the default 1 becomes 2,
		// and a saved 3 becomes 4.
		loginCount = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 1);
		loginCount++;
		shakeState = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 1);

		// -1 means no saved choice, so the system language picks one: 0 for simplified or generic
		// Chinese, 2 for traditional Chinese, and 1 otherwise.
		language = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), -1);
		if(language == -1)
		{
            string sistemLanguage = Application.systemLanguage.ToString();
            if (sistemLanguage.CompareTo("ChineseSimplified")== 0
                || sistemLanguage.CompareTo("Chinese") == 0)
            {
                language = 0;
            }
            else if(sistemLanguage.CompareTo("ChineseTraditional") == 0)
            {
                language = 2;
            }else
            {
                language = 1;
            }
		}else
		{
		    
		}

		music = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 1);
		sound = PlayerPrefs.GetInt(string.Format(SAVE_KEY, saveIndex++), 1);
	}
}

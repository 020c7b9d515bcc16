/*
 * Keeps one string snapshot in PlayerPrefs under a fixed key and flushes on each save; load
 * returns an empty string when nothing has been saved.
 */
using UnityEngine;

public class CSaveFileManager : CSingleton<CSaveFileManager> {

	public const string MAIN_SNAPSHOP_FILENAME = "hrk_userinfo_d1";

	public CSaveFileManager() {

	}

	public void save(string data) {
		PlayerPrefs.SetString(MAIN_SNAPSHOP_FILENAME, data);
		PlayerPrefs.Save();
	}

	public string load() {
		if(!PlayerPrefs.HasKey(MAIN_SNAPSHOP_FILENAME)) {
			return string.Empty;
		}

		return PlayerPrefs.GetString(MAIN_SNAPSHOP_FILENAME);
	}
}

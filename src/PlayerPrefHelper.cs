using UnityEngine;
using System;

/// <summary>
/// Player preference helper.
/// </summary>
public class PlayerPrefHelper<T> where T : PlayerPrefClassBase, new()
{
	public static T GetData()
	{
		// The first call loads the saved object, or builds first-run defaults, and caches it, so
		// every later call returns the same object. Edits are written only by Save.
		if (instance != null) {
			return instance;
		} else {
			Type type = typeof(T);
			string str = PlayerPrefs.GetString (type.Name);
			// A missing key yields "", which falls through to FirstInitial.
			if(!string.IsNullOrEmpty(str))
			{
				// AfterTakeFromSave runs on every load.
				instance =  str.FromMyJson<T>() ;
				instance.AfterTakeFromSave();
				return instance;
			}
			else
			{
				instance = new T().FirstInitial() as T;
				return instance;
			}
		}
	}

    //clear all data
	public static void Clear()
	{
		// Dropping the cache as well as the key makes the next GetData rebuild defaults.
		instance = null;
		Type type = typeof(T);
		PlayerPrefs.DeleteKey (type.Name);
        PlayerPrefs.Save();
    }

    static T instance;
}

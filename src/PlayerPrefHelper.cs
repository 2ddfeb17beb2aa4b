using UnityEngine;
using System;

/// <summary>
/// Player preference helper.
/// </summary>
public class PlayerPrefHelper<T> where T : PlayerPrefClassBase, new()
{
	public static T GetData()
	{
		// The cache is filled only on first-run defaults. A loaded object is not cached, so every
		// call deserializes a fresh copy. Edits are kept only after Save.
		if (instance != null) {
			return instance;
		} else {
			Type type = typeof(T);
			string str = PlayerPrefs.GetString (type.Name);
			// A missing key yields "", which falls through to FirstInitial.
			if(!string.IsNullOrEmpty(str))
			{
				// AfterTakeFromSave runs on every load.
				T t =  str.FromMyJson<T>() ;
				t.AfterTakeFromSave();
				return t;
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

/*
 * Extension methods that turn any object into JSON and back through Unity's JsonUtility.
 */
using UnityEngine;
using System;

public static class MyJSON
{
	public static string ToMyJson(this System.Object o)
	{
		return JsonUtility.ToJson (o);
	}
	public static T FromMyJson<T>(this string str)
	{
		return JsonUtility.FromJson<T> (str);
	}
}

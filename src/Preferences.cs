using UnityEngine;

/// <summary>
/// Settings kept in PlayerPrefs; RemoveAds is 1 once ads are bought off.
/// </summary>
public class Preferences
{
	private static Preferences _instance = new Preferences();
	public static Preferences Instance { get { return _instance; } }

	public int RemoveAds { get { return PlayerPrefs.GetInt("RemoveAds", 0); } }
}

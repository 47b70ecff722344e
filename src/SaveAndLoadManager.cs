using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the save as JSON in a file in Application.persistentDataPath.
/// </summary>
public static class SaveAndLoadManager
{
	static string SavePath { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }

	/// <summary>
	/// Writes the first save only when none exists: the first bike owned and the rest locked, each
	/// with its speed from Menu.Instance.speedPresets and six upgrade prices, as the price after the
	/// fifth and last upgrade is still read.
	/// </summary>
	public static void CreateDefualtSave()
	{
		if (File.Exists(SavePath))
			return;
		int[] presets = Menu.Instance.speedPresets;
		GameData data = new GameData();
		data.balance = 1000;
		data.levelsUnlocked = 1;
		data.playersUnlocked = 1;
		data.bikes = new BikeData[presets.Length];
		for (int i = 0; i < presets.Length; i++)
		{
			data.bikes[i] = new BikeData();
			data.bikes[i].locked = i != 0;
			data.bikes[i].speed = presets[i];
			data.bikes[i].upgradePrices = new int[] { 200, 400, 600, 800, 1000, 1200 };
		}
		SaveData(data);
	}

	public static GameData LoadData()
	{
		return JsonUtility.FromJson<GameData>(File.ReadAllText(SavePath));
	}

	public static void SaveData(GameData data)
	{
		File.WriteAllText(SavePath, JsonUtility.ToJson(data));
	}
}

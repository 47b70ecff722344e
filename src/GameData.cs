using UnityEngine;

/// <summary>
/// The save: coins, unlocked levels and bikes, the menu visit counter and each bike's state.
/// </summary>
[System.Serializable]
public class GameData
{
	public int balance;
	public int levelsUnlocked;
	public int playersUnlocked;
	public int onMenu;
	public BikeData[] bikes;
}

using UnityEngine;

/// <summary>
/// Holds the id of the leaderboard that scores are reported to.
/// </summary>
public class GameManager1
{
	private static GameManager1 _instance = new GameManager1();
	public static GameManager1 Instance { get { return _instance; } }

	public string leaderBoardID = "leaderboard_balance";
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host on an empty persistent-data folder and drives it with the host's commands.</summary>
public abstract class Game
{
	protected Game()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Menu.toLevel = false;
		Menu.lastPlayer = 0;
		Host.Start();
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	protected static string Output(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Run(commands); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	protected static GameObject Find(string name) { return Host.Find(name); }
	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<Text>(name).text; }
	protected static bool Active(string name) { return Find(name).activeInHierarchy; }
	protected static GameData Save { get { return SaveAndLoadManager.LoadData(); } }

	protected static void SetBalance(int balance)
	{
		Menu.Instance.data.balance = balance;
		SaveAndLoadManager.SaveData(Menu.Instance.data);
	}

	/// <summary>Waits out the menu's 4 s hold of a loaded scene.</summary>
	protected const string LoadingHold = "wait 4.2";

	/// <summary>Level i, after the menu's loading hold, with the instructions read and the countdown over; returns what was printed.</summary>
	protected static string Race(int level)
	{
		return Output("click SelectLevel " + level, LoadingHold, "click HideInstruction", "click HideInstruction", "touch startPoint", "wait 5");
	}

	protected static void Win()
	{
		for (int i = 0; i < 5; i++) Run("touch checkPoint");
	}
}

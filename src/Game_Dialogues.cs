/*
 * Groups the gameplay UI panels, a timer object and two Text labels into one serializable set, so
 * the inspector fills them as a single field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Game_Dialogues
{
	public GameObject LevelComplete;
	public GameObject FinalComplete;
	public GameObject LevelFailed;
	public GameObject GameExit;
	public GameObject Instruction_Panel;
	public GameObject ScoreUploadDilod;
	public GameObject LoadingScreen;
    public GameObject Timer;
    public Text Timer_txt;
    public Text InstructionText;
}

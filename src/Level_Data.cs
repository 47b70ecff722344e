/*
 * Serializable settings for one level: its object, spawn transform, objective count, an optional
 * time limit and multiline instruction text.
 */
using UnityEngine;
using System;

[Serializable]
public class Level_Data
{
	public GameObject LevelObject;
	public Transform SpawnPoint;
	public int Objective;

    [Tooltip("Level Time will not be considered if this field is unchecked.")]
    public bool isTimeBased;
    public float LevelTime;
    [Multiline]
    public string Instruction;

}

/*
 * Serializable record of the current level index, the chosen player bike and an enemy level.
 */
using UnityEngine;

[System.Serializable]
public class Levels
{
    public int currentLev;
    public int slectedPlayer;
    public int enemyLevel;
}

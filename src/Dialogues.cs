/*
 * Groups twelve GameObject panel references into one serializable class, so they appear together
 * as one nested group in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class Dialogues
{
    public GameObject mainMenu;
    public GameObject playerSelection;
    public GameObject levelSelection;
    public GameObject ModeSelection;
    public GameObject buyPanel;
    public GameObject InsufficientPanel;
    public GameObject playerLockImage;
    public GameObject iapPanel;
    public GameObject loading;
    public GameObject exitPanel;
    public GameObject rateUsPanel;
    public GameObject unlockAll;
}

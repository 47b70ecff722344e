/*
 * Runs one race scene in one of two modes, read from the Menu singleton. Bonus mode starts a
 * one-second countdown and points the pointer at a bonus pickup. Level mode gathers the level's
 * waypoints, spawn points and start markers, then places the player, so GetPoints must run before
 * SetupPlayer. Each UpdateWayPoint call moves the checkpoint on, re-sorts finishersList and
 * redraws the in-race board; once the player has passed every waypoint, GameOver pays the reward,
 * unlocks a level and builds the end board. Pause, Restart, MenuFunc and Next change time scale,
 * audio and scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("UI Elements")]
    public GameObject levelComplete;
    public GameObject levelFailed;
    public GameObject finalComplete;
    public GameObject pause;
    public GameObject exit;
    public Text pointText;
    public GameObject CoinsBar;
    public Text countDownText;
    public Text EndText;
    public GameObject GameplayUI, loading;
    public Slider loadingSlider;
    public Slider[] bikeSLiders;
    public Text timeBonusText;
    public Text totalScoreText;
    public Text failText;

    [Header("In Game LeaderBoard")]
    public GameObject gameLeaderBoardPrefab;
    public Transform gameLeaderBoardContainer;

    public Text gameName;
    public Text gamePosition;

    [Space]
    [Header("Game End Leaderboard")]
    public GameObject leaderBoardPrefab;
    public Transform leaderBoardContainer;

    public Text name;
    public Text position;
    public Text clearTime;

    [Space]
    [Header("Gameplay Elements")]

    [HideInInspector]
    public bool gameover = false;
    public GameObject[] playerBikes;
    public GameObject checkPoint;
    public GameObject startPoint;

    public Transform[] wayPointContainers;
    [HideInInspector]
    public Transform[] wayPoints;

    public Transform startPointContainer;
    public Transform spawnPointContainer;
    [HideInInspector]
    public Transform[] spawnPoints;

    [HideInInspector]
    public BikeAI[] enemyBikes;
    [HideInInspector]
    public Bike[] allBikes;

    [HideInInspector]
    public BikeControl playerControl;
    public Bike playerBike;
    public bool onRace;
    public int currentWayPoint;
    [HideInInspector]
    public Pointer pointer;

    /// <summary>
    /// One start marker per level, indexed by currentLev; filled by GetPoints and read again by
    /// ChangeCheckPointPosition.
    /// </summary>
    Transform[] startPoints;
    /// <summary>
    /// UpdateWayPoint adds 50 per waypoint, but a win overwrites it with 250 plus the time bonus.
    /// </summary>
    int totalPoints;

    private bool paused;
    public Transform[] bonusPoints;
    public Transform BonusSpawnPoint;
    public int totalBonusPoints;
    public GameObject BonusPoints;
    public bool hit;

    static GameManager _instance;

    public GameObject instruction;
    public Text instructionText;
    public string[] instructionString;
    
    public string ModeInstructionText;
    int instructionCount;

    /// <summary>
    /// Assigned in Awake with no duplicate check, so the most recently awakened GameManager is the
    /// one returned.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        pointer = FindObjectOfType<Pointer>();
        // Rivals are only gathered in level mode; in bonus mode enemyBikes stays unassigned.
        if (Menu.Instance.isLevelMode) enemyBikes = FindObjectsOfType<BikeAI>();

    }

    void Start()
    {
        // Time scale and the audio listener's pause flag are global and outlive a scene load, so
        // the state left by Pause or GameOver in the previous race is reset here.
        AudioListener.pause = false;
        Time.timeScale = 1;
        paused = false;

        AdsUtility.hideBigBanner();

        if (Menu.Instance.isBonusMode)
        {
            BonusMode();
            SetupPlayer();
            ShowModeInstruction();
        }
        else if (Menu.Instance.isLevelMode)
        {
            // GetPoints has to come first: it fills spawnPoints, which SetupPlayer indexes by
            // level.
            GetPoints();
            SetupPlayer();
            pointer.SetTarget(startPoint.transform);

            // Shows progress as passed / total, e.g. 0 / 12 at the start of a 12-waypoint level.
            pointText.text = playerBike.totalPoints + " / " + wayPoints.Length.ToString();
            ShowInstruction();
        }
        Menu.toLevel = false;

        AdmobMediationManager.Instance.hideBanner();
    }

    void ShowInstruction()
    {
        // Freezes play at time scale 0 until HideInstruction has been called twice.
        Time.timeScale = 0;
        instruction.SetActive(true);
    }
    void ShowModeInstruction()
    {
        Time.timeScale = 0;
        instructionText.text = ModeInstructionText;
        instruction.SetActive(true);
    }

    /// <summary>
    /// In level mode the first call swaps in instructionString[0] and keeps the panel open, and the
    /// second closes it and restores time scale 1. In bonus mode the first call already closes the
    /// panel.
    /// </summary>
    public void HideInstruction()
    {
        instructionCount++;
        if (instructionCount == 1 )
        {
            if(!Menu.Instance.isBonusMode)
            instructionText.text = instructionString[0];
           
        }
        else if (instructionCount == 2)
        {
            instruction.SetActive(false);
            Time.timeScale = 1;
        }
        if (Menu.Instance.isBonusMode)
        {
            instruction.SetActive(false);
            Time.timeScale = 1;
        }
    }
    void BonusMode()
    {
        // No initial delay, so the first tick runs at once and shows the starting time.
        InvokeRepeating("GameTimer", 0, 1f);
        CoinsBar.SetActive(true);
        BonusPoints.SetActive(true);
        startPoint.SetActive(false);
        Timer.SetActive(true);
        pointer.SetTarget(bonusPoints[0].transform);

        // In bonus mode the counter shows the saved coin balance instead of waypoint progress.
        pointText.text = Menu.Instance.data.balance.ToString();
    }
    /// <summary>
    /// Reads the level layout from the scene hierarchy: the children of the container for
    /// currentLev become the waypoints in child order, and every child of the spawn and start
    /// containers is listed so it can be indexed by level number. Each container therefore needs at
    /// least currentLev + 1 children.
    /// </summary>
    void GetPoints()
    {
        wayPointContainers[Menu.Instance.selectedLevel.currentLev].gameObject.SetActive(true);
        wayPoints = new Transform[wayPointContainers[Menu.Instance.selectedLevel.currentLev].transform.childCount];
        for (int i = 0; i < wayPoints.Length; i++)
        {
            wayPoints[i] = wayPointContainers[Menu.Instance.selectedLevel.currentLev].transform.GetChild(i);
        }

        spawnPoints = new Transform[spawnPointContainer.transform.childCount];
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnPoints[i] = spawnPointContainer.transform.GetChild(i);
        }

        startPoints = new Transform[startPointContainer.transform.childCount];
        for (int i = 0; i < startPoints.Length; i++)
        {
            startPoints[i] = startPointContainer.transform.GetChild(i);
        }
        startPoints[Menu.Instance.selectedLevel.currentLev].gameObject.SetActive(true);
        // Moves the visible start marker onto this level's start point; ChangeCheckPointPosition
        // puts it back there after every waypoint.
        startPoint.transform.position = startPoints[Menu.Instance.selectedLevel.currentLev].position;
    }

    public void ResetBike()
    {
        // Lifts the bike and levels it while keeping its yaw. The force is large because
        // it is a single impulse on a heavy rigidbody.
        playerControl.GetComponent<Rigidbody>().AddForce(Vector3.up * 500000);
        playerControl.GetComponent<Rigidbody>().MoveRotation(Quaternion.Euler(0, playerControl.transform.eulerAngles.y, 0));
    }

    void SetupPlayer()
    {
        playerBikes[Menu.Instance.selectedLevel.slectedPlayer].SetActive(true);
        playerControl = playerBikes[Menu.Instance.selectedLevel.slectedPlayer].GetComponent<BikeControl>();
        // Adds the saved speed upgrade for the chosen bike to that bike's base power in the scene.
        playerControl.bikeSetting.bikePower = playerControl.bikeSetting.bikePower + Menu.Instance.data.bikes[Menu.Instance.selectedLevel.slectedPlayer].speed;
        playerBike = playerControl.GetComponent<Bike>();

        Camera.main.GetComponent<BikeCamera>().ChangeCameraTarget(playerControl.transform, playerControl.GetComponent<BikePlayer>().BikerMan.transform, playerControl.GetComponent<BikePlayer>().cameraViews);

        if (Menu.Instance.isBonusMode)
        {
            playerControl.transform.position = BonusSpawnPoint.position;
            playerControl.transform.rotation = BonusSpawnPoint.rotation;
        }
        else if (Menu.Instance.isLevelMode)
        {
            playerControl.transform.position = spawnPoints[Menu.Instance.selectedLevel.currentLev].position;
            playerControl.transform.rotation = spawnPoints[Menu.Instance.selectedLevel.currentLev].rotation;
        }

        playerControl.gameObject.name = "Player";

        // Collected after the chosen bike has been activated, so the array includes the player's
        // Bike; AssignPositionSlider and AddLeaderBoardContent loop over this count.
        allBikes = FindObjectsOfType<Bike>();

    }

    public void Pause()
    {
        paused = !paused;
        if (paused)
        {
            if (Preferences.Instance.RemoveAds == 0)
            {
                AdsUtility.showBigBanner(BigBannerPosition.Left);
            }
            AudioManager.Instance.Pause();
            AudioListener.pause = true;
            // Uses a very small time scale rather than 0; calling Pause again toggles back to time
            // scale 1 and the gameplay UI.
            Time.timeScale = 0.001f;
            pause.SetActive(true);
            GameplayUI.SetActive(false);
            Menu.Instance.Ads(2);
        }
        else
        {
            AdsUtility.hideBigBanner();
            AudioManager.Instance.Resume();
            GameplayUI.SetActive(true);
            Time.timeScale = 1;
            pause.SetActive(false);
            AudioListener.pause = false;
        }
    }

    public void Restart()
    {
        loading.SetActive(true);
        StartCoroutine(LoadScene("RaceScene"));
    }

    public void MenuFunc()
    {
        loading.SetActive(true);
        StartCoroutine(LoadScene("Menu"));
    }

    public void Next()
    {
        Menu.toLevel = true;
        Menu.lastPlayer = Menu.Instance.selectedLevel.slectedPlayer;
        loading.SetActive(true);
        StartCoroutine(LoadScene("Menu"));
    }

    /// <summary>
    /// Copies the async load's progress to the slider once per frame until the operation reports
    /// done.
    /// </summary>
    IEnumerator LoadScene(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        while (!async.isDone)
        {
            loadingSlider.value = async.progress;
            yield return null;
        }

        async.allowSceneActivation = false;
        Debug.Log("Scene Stoped");
        yield return new WaitForSeconds(4);
        async.allowSceneActivation = true;
        Debug.Log("Scene Loaded");
    }

    /// <summary>
    /// Called once per waypoint the player passes. currentWayPoint wraps with modulo, e.g. with 5
    /// waypoints index 4 goes back to 0, so the checkpoint never indexes past the array.
    /// </summary>
    public void UpdateWayPoint()
    {
        playerBike.totalPoints++;
       
        currentWayPoint = (currentWayPoint + 1) % wayPoints.Length;
        ChangeCheckPointPosition();
        pointText.text = playerBike.totalPoints + " / " + wayPoints.Length.ToString();
        totalPoints += 50;
        // Re-sorting before the finish check means the end board built in GameOver already counts
        // this waypoint.
        OrderByPoints();
        

        // The race ends when the player has passed every waypoint. The in-race board below is
        // still rebuilt after GameOver, without padding the rivals' times again.
        if (playerBike.totalPoints >= wayPoints.Length)
        {
            GameOver(true, string.Empty);
        }
        AddLeaderBoardContent(gameLeaderBoardContainer, gameLeaderBoardPrefab);
    }

    public void OrderByPoints()
    {
        // Sorts by passed waypoints, most first; LINQ's OrderByDescending is stable, so tied bikes
        // keep their previous order.
        finishersList = finishersList.OrderByDescending(o => o.GetComponent<Bike>().totalPoints).ToList();
    }

    public void ChangeCheckPointPosition()
    {
        // Places the checkpoint one unit above the next waypoint.
        checkPoint.transform.position = wayPoints[currentWayPoint].position + Vector3.up;
        startPoint.transform.position = startPoints[Menu.Instance.selectedLevel.currentLev].position;
    }

    public void GameOver(bool win, string failCondition)
    {
        // GameOver runs once per scene; later calls, e.g. a loss after a win, return here.
        if (gameover) return;

        if (Preferences.Instance.RemoveAds == 0)
        {
            AdsUtility.showBigBanner(BigBannerPosition.Left);
        }

        
        // Set before the end board is built, because AddLeaderBoardContent only pads the rivals'
        // times when gameover is true and the container is the end board.
        gameover = true;

        AddLeaderBoardContent(leaderBoardContainer, leaderBoardPrefab);

        playerControl.activeControl = false;
        GameplayUI.SetActive(false);
        if (win)
        {
            Invoke("SlowMoTime",1);
            // Level index 9 and above counts as the last level, in line with the cap of 10 in
            // IncreamentLevels.
            if (Menu.Instance.selectedLevel.currentLev >= 9)
            {
                finalComplete.SetActive(true);
                
                
            }
            else
            {
                levelComplete.SetActive(true);
            }


            int timeBonus = TimeManager.Instance.GetPointsByTime(playerBike.myTime);
            // Flat 250 plus the time bonus, e.g. a 100 s finish with the default 150 s budget
            // gives 250 + 50 = 300; finishing slower than the budget lowers the total below 250.
            totalPoints = 250 + timeBonus;
            timeBonusText.text = "Time Bonus \t\t" + timeBonus;
            totalScoreText.text = "Total \t\t" + totalPoints;
            IncreamentBalance(totalPoints);
            IncreamentLevels();
            AudioManager.Instance.PlayWinPoint();
            Menu.Instance.OnAddScoreToLeaderBorad(Menu.Instance.data.balance);
            Menu.Instance.Ads(4);
        }
        else
        {
            Invoke("SlowMoTime", 1);
            levelFailed.SetActive(true);
            failText.text = failCondition;
            Debug.Log("Level Failed");
            AudioManager.Instance.PlayLosePoint();
            Menu.Instance.Ads(3);
        }
    }
    /// <summary>
    /// Runs one second after GameOver and drops play to 5% speed behind the result panel.
    /// </summary>
    void SlowMoTime()
    {
        Time.timeScale = 0.05f;
    }

    /// <summary>
    /// Adds the amount to the saved balance and writes the data at once, so the reward is kept even
    /// if the scene is left right away.
    /// </summary>
    public void IncreamentBalance(int balance)
    {
        int bal = Menu.Instance.data.balance;
        bal += balance;
        Menu.Instance.data.balance = bal;
        SaveAndLoadManager.SaveData(Menu.Instance.data);
        if (Menu.Instance.isBonusMode)
        {
            pointText.text = bal.ToString();
            
        }
        Debug.Log("Earn total Balance ---------->>>>>>>>>>>>>>>>> " + bal);
    }

    /// <summary>
    /// Unlocks a level only when the level just won is the highest unlocked one. For example, with
    /// 3 unlocked, winning index 2 raises the count to 4, and replaying index 0 changes nothing.
    /// The count stops at 10.
    /// </summary>
    public void IncreamentLevels()
    {
        int levUnlocked = Menu.Instance.data.levelsUnlocked;
        if (Menu.Instance.selectedLevel.currentLev == levUnlocked - 1)
        {
            if (levUnlocked >= 10) return;
            levUnlocked += 1;
            Menu.Instance.data.levelsUnlocked = levUnlocked;
            SaveAndLoadManager.SaveData(Menu.Instance.data);
        }
    }

    public void StartRace()
    {
        Debug.Log("Race Started");
        // Each rival's nav agent is given only the first waypoint as its destination here.
        foreach (var bike in enemyBikes)
        {
            bike.nav.SetDestination(wayPoints[0].position);
        }
    }

    /// <summary>
    /// Each slider's range is the waypoint count. One slider per bike is shown and handed to that
    /// Bike, green for the player and red for rivals, so bikeSLiders needs at least as many entries
    /// as allBikes.
    /// </summary>
    public void AssignPositionSlider()
    {

        for (int i = 0; i < bikeSLiders.Length; i++)
        {
            bikeSLiders[i].maxValue = wayPoints.Length;
        }

        for (int i = 0; i < allBikes.Length; i++)
        {
            bikeSLiders[i].gameObject.SetActive(true);
            allBikes[i].mySlider = bikeSLiders[i];
            if (allBikes[i].isPLayer)
            {
                bikeSLiders[i].GetComponentInChildren<Image>().color = Color.green;
            }
            else
            {
                bikeSLiders[i].GetComponentInChildren<Image>().color = Color.red;
            }
        }
    }

    /// <summary>
    /// Clears the container, then adds one row per bike in finishersList order.
    /// </summary>
    public void AddLeaderBoardContent(Transform container, GameObject prefab)
    {
        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }

        for (int i = 0; i < finishersList.Count; i++)
        {
            // The loop breaks after its first pass, so only the top entry is checked. The rivals'
            // times are padded only on the end board after GameOver, and only when the player is
            // first.
            if (finishersList[i].isPLayer && gameover == true && container == leaderBoardContainer)
            {
                int p = i + 1;
                if (p == 1)
                {
                    float addedTime = 0;
                    float previousAddedTime = 0;
                    EndText.text = p + "st";
                    for (int j = 0; j < finishersList.Count; j++)
                    {
                        if (!finishersList[j].isPLayer)
                        {
                            Debug.Log("time reduced");
                            addedTime = Random.Range(2f, 10f);
                            Debug.Log(addedTime);
                            // Each rival gets a random 2–10 s plus the previous rival's draw. For
                            // example, draws of 4 and 6 add 4 and 6 + 4 = 10, so rivals further
                            // down the list fall further behind.
                            finishersList[j].myTime += addedTime + previousAddedTime;
                            previousAddedTime = addedTime;
                        }
                    }
                }

            }
            break;
        }

        for (int i = 0; i < allBikes.Length; i++)
        {

            // Positions come from the loop index, while names and times come from
            // finishersList[i], so finishersList must hold at least allBikes.Length entries.
            gamePosition.text = (i + 1).ToString();
            // Both boards' Text fields are written for every row, whichever container is being
            // filled.
            position.text = (i + 1).ToString();
            gameName.text = finishersList[i].playerName;
            name.text = finishersList[i].playerName;
            clearTime.text = TimeManager.Instance.GiveMyTime(finishersList[i].myTime);

            GameObject g = Instantiate(prefab);
            g.SetActive(true);
            g.transform.SetParent(container);
            g.transform.localScale = Vector3.one;

            //if you are player then change background ot green
            if (finishersList[i].isPLayer)
            {
                g.GetComponent<Image>().color = Color.green;
            }
        }

    }

    /// <summary>
    /// Set when the bonus countdown reaches 0; it stops further decrements and repeated failure
    /// handling.
    /// </summary>
    bool isLoose;

    /// <summary>
    /// Called every second in bonus mode. It counts LevelTime down and shows it as mm:ss, e.g. 240
    /// shows 04:00 and 75 shows 01:15, in red from 15 down to 1. The tick that reaches 0 shows the
    /// fail panel and sets time scale to 0; isLoose then keeps the value from dropping below 0.
    /// </summary>
    void GameTimer()
    {
        if (LevelTime >= 0)
        {
            if (!isLoose)
            {
                LevelTime--;
            }
        }

        int minutes = (int)LevelTime / 60;
        int seconds = (int)LevelTime % 60;

        Timer_txt.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        if (LevelTime <= 15 && LevelTime > 0)
        {

            Timer_txt.color = Color.red;
        }
        else if (LevelTime == 0)
        {
            if (!isLoose)
            {
                isLoose = true;
                levelFailed.SetActive(true);
                Time.timeScale = 0;
            }
        }


    }
    public Text Timer_txt;
    public GameObject Timer;

    /// <summary>
    /// Race order used by both boards; no code in this class adds entries, UpdateWayPoint only
    /// re-sorts them.
    /// </summary>
    public List<Bike> finishersList = new List<Bike>();
    /// <summary>
    /// Bonus-mode countdown in seconds, 240 by default.
    /// </summary>
    public float LevelTime = 240;
}

/*
 * Runs the main menu scene. On Start it loads the saved GameData, shows the bike at playerIndex,
 * redraws the lock, price, upgrade and unlock-all UI, and counts menu visits to decide when to
 * show the rate-us panel. The navigation methods hide the four main panels through DisablePanel
 * before showing one, and set the camera animator's "type" integer. Buying and upgrading edit the
 * shared data, save it through SaveAndLoadManager, and then redraw with UnlockPlayers,
 * UpdateBalanceUI and MaxCheck. Picking a level or bonus mode writes the chosen bike into
 * selectedLevel and loads RaceScene asynchronously behind the loading panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
	void Start()
	{
		Init();
	}

	public Dialogues dialogues;
	public Levels[] levs;
	[HideInInspector]
	public GameData data;
	public int[] speedPresets;

	public GameObject[] players;
	public int[] playerPrices;

	public Animator menuCamAnimator;
	public Animator ScreenAnimator;
	[HideInInspector]
	public Levels selectedLevel;
	public Transform levelBtnContainer;
	public Text balanceText;
	public Text priceText;
	public Image specBar;
	public Button[] buyAndPlayBtn;
	public Slider loadingSlider;
	public Button UpgradeButton;
	public AudioSource BGSource;
	public AudioClip[] bgClips;
	public string[] messageArray;

	public AudioMixerSnapshot normal;
	public AudioMixerSnapshot paused;

	private Button[] levBtns;
	/// <summary>
	/// Index of the bike on show. It is used for players, playerPrices and data.bikes alike, so all
	/// three must have an entry for every index the arrows can reach.
	/// </summary>
	private int playerIndex = 0;
	private bool quiting;

	/// <summary>
	/// Static, so the value outlives scene loads. When it is true, Init opens level selection at
	/// once and lastPlayer overrides the shown bike as the chosen one.
	/// </summary>
	public static bool toLevel;
	public static int lastPlayer = 0;
	[HideInInspector]
	public bool isBonusMode = false;
	[HideInInspector]
	public bool isLevelMode = false;
	public GameObject unlockAllButton;
	/// <summary>
	/// Assigned in Init, which runs from Start, so Instance is null until this object's Start has
	/// run.
	/// </summary>
	private static  Menu _instance= null;
	public static Menu Instance{get{return _instance;}}
	void Init()
	{
		AudioListener.pause = false;
		// Ad calls here and elsewhere run only while Preferences.Instance.RemoveAds is 0.
		if (Preferences.Instance.RemoveAds == 0) {
			AdsUtility.hideBigBanner ();
			AdmobMediationManager.Instance.showBanner ();
		}

		_instance=this;
		Time.timeScale = 1;
		// This runs before LoadData, and data must be loaded before UnlockPlayers, UnlockAll,
		// OnMenu and MaxCheck below read it.
		SaveAndLoadManager.CreateDefualtSave ();
		data = SaveAndLoadManager.LoadData ();
		// Buttons come back in hierarchy order, so button i stands for level i in UnlockLevels and
		// in SelectLevel's index.
		levBtns = levelBtnContainer.GetComponentsInChildren<Button> ();
		players [playerIndex].SetActive (true);
		Debug.Log(toLevel);
		if (toLevel) {
			ToLevelsrSelection ();
			selectedLevel.slectedPlayer = lastPlayer;
		}
		UnlockPlayers ();

		UnlockAll ();

		normal.TransitionTo (0.2f);

		OnMenu ();
		MaxCheck ();
		Ads (0);
	}
	void Update()
	{
		QuitMethod ();
	}
	void QuitMethod()
	{
		// Cancel toggles quiting. The first press opens the exit panel; the second closes every
		// popup through No, which also resets quiting.
		if (Input.GetButtonDown ("Cancel")) {
			quiting = !quiting;
			if (quiting) {
				dialogues.exitPanel.SetActive (true);
			} else {
				No ();
			}
		}
	}
	void OnMenu()
	{
		// onMenu counts visits 0 to 4. The visit that finds it at 4 shows the rate-us panel and
		// resets it to 0, so from a fresh count the panel shows on every fifth visit. The count is
		// saved each time so it persists across sessions.
		if (data.onMenu != 4) {
			data.onMenu += 1;
			SaveAndLoadManager.SaveData (data);
		} else {
			dialogues.rateUsPanel.SetActive (true);
			data.onMenu = 0;
			SaveAndLoadManager.SaveData (data);
		}
	}

	public void Ads(int index)

	{
		if (Preferences.Instance.RemoveAds == 0) {
			AdmobMediationManager.Instance.showInterstitialAd();
		}
	}
	public void RightPlayer()
	{
		DisablePlayers ();
		// Wraps forward. With 4 players, index 3 becomes (3+1)%4 = 0.
		playerIndex = (playerIndex + 1) % players.Length;
		players[playerIndex].SetActive (true);
		selectedLevel.slectedPlayer = playerIndex;
		// UnlockPlayers sets the upgrade button from the lock state, then MaxCheck overrides it
		// for a fully upgraded bike, so this order matters.
		UnlockPlayers ();
		MaxCheck ();
	}

	public void LeftPlayer()
	{
		DisablePlayers ();
		playerIndex -= 1;
		// Wraps backward to slot 3, the last one when there are four players.
		if (playerIndex < 0)
			playerIndex = 3;
		players[playerIndex].SetActive (true);
		selectedLevel.slectedPlayer = playerIndex;
		UnlockPlayers ();
		MaxCheck ();
	}

	void DisablePlayers()
	{
		for(int i = 0; i < players.Length;i++)
		{
			players [i].SetActive (false);
		}
	}

	public void ToMenu()
	{
		DisablePanel ();
		dialogues.mainMenu.SetActive (true);
		menuCamAnimator.SetInteger ("type", 0);
	
		// bgClips[0] plays on the main menu and bgClips[1] on level selection, so the array needs
		// at least two clips.
		BGSource.clip = bgClips [0];
		BGSource.Play ();
	}

	public void ToPlayerSelection()
	{
		DisablePanel ();
		dialogues.playerSelection.SetActive (true);
		menuCamAnimator.SetInteger ("type", 1);
		UpdateBalanceUI ();
		if (Preferences.Instance.RemoveAds == 0) {
			AdsUtility.showBigBanner(BigBannerPosition.Left);
		}
		Ads (1);
	}
	public void checkUnlockEverything(){
		UnlockAll ();
		dialogues.unlockAll.SetActive (false);
	}
	public void ToLevelsrSelection()
	{
		DisablePanel ();
		UnlockLevels ();
		dialogues.levelSelection.SetActive (true);
		menuCamAnimator.SetInteger ("type", 0);
	
		BGSource.clip = bgClips [1];
		BGSource.Play ();
		AdsUtility.hideBigBanner ();

		Ads (1);
	}

	public void ToModeSelection()
	{
		DisablePanel ();
		dialogues.ModeSelection.SetActive (true);
		menuCamAnimator.SetInteger ("type", 2);
	
	}

	public void BonusMode()
	{
		AdsUtility.hideBigBanner ();
		isBonusMode = true;
		selectedLevel.slectedPlayer = playerIndex;
		if (toLevel) {
			selectedLevel.slectedPlayer = lastPlayer;
		}
		dialogues.loading.SetActive (true);
		StartCoroutine (LoadScene("RaceScene"));
	}

	void DisablePanel()
	{
		dialogues.mainMenu.SetActive (false);
		dialogues.playerSelection.SetActive (false);
		dialogues.levelSelection.SetActive (false);
		dialogues.ModeSelection.SetActive (false);
	}

	public void UpdateBalanceUI()
	{
		data = SaveAndLoadManager.LoadData ();
		balanceText.text = data.balance.ToString ();
	}

	public void EnableBuyPanel()
	{
		// This only picks which popup to show. Yes checks the balance again and deducts the price.
		if(data.balance >= playerPrices [playerIndex]){
			dialogues.buyPanel.SetActive (true);
		}
		else{
			dialogues.InsufficientPanel.SetActive (true);
		}
	}

	public void RateUseEmail()
	{
		string email = "feedback@studio.example";
		// The subject joins the product name, version and platform with "|" separators before it
		// is escaped.
		string subject = MyEscapeURL("Feedback "+"|"+Application.productName + "|" +  Application.version + "|" + Application.platform);
		string body = MyEscapeURL("");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	private string MyEscapeURL (string url)
	{
		// EscapeURL turns spaces into '+', which a mailto URI does not read as a space, so each
		// '+' is swapped for %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void RateUseLink()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.waterbikeracing");
	}

	public void MoreGames()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	/// <summary>
	/// Closes every popup and clears quiting, so the next Cancel press opens the exit panel again.
	/// </summary>
	public void No()
	{
		dialogues.InsufficientPanel.SetActive (false);
		dialogues.buyPanel.SetActive (false);
		dialogues.iapPanel.SetActive (false);
		dialogues.exitPanel.SetActive (false);
		dialogues.rateUsPanel.SetActive (false);
		quiting = false;
	}

	public void Yes()
	{
		// Example: balance 5000 with a price of 3000 unlocks the bike and leaves 2000. The save
		// happens before the redraw, because UpdateBalanceUI reloads data from the save.
		if(data.balance >= playerPrices [playerIndex])
		{
			data.bikes[playerIndex].locked = false;
			data.balance -= playerPrices [playerIndex];
			SaveAndLoadManager.SaveData (data);
			UnlockPlayers ();
			UpdateBalanceUI ();
			dialogues.InsufficientPanel.SetActive (false);
			dialogues.buyPanel.SetActive (false);
		}
		else
		{
			Debug.Log ("Not Enough Balance");
		}
	}

	public void UnlockAllPlayers()
	{
		for(int i = 0; i < data.bikes.Length; i++)
		{
			data.bikes[i].locked = false;
			SaveAndLoadManager.SaveData (data);
			UnlockPlayers ();
		}
		// UnlockPlayers reads this flag, so the unlock-all-bikes button stays hidden in later
		// sessions.
		PlayerPrefs.SetInt ("UnlockAllBikes", 1);
		buyAndPlayBtn [2].gameObject.SetActive (false);
	}

	void UnlockPlayers()
	{
		
		// A locked bike shows the buy button and its price and disables the play and upgrade
		// buttons. An owned bike reverses all of that.
		if (data.bikes[playerIndex].locked) {
			buyAndPlayBtn [0].gameObject.SetActive (true);
			buyAndPlayBtn [1].interactable = false;
			priceText.text = playerPrices [playerIndex].ToString ();
			dialogues.playerLockImage.SetActive (true);
			UpgradeButton.interactable = false;
		} else {
			priceText.text = "Owned";
			dialogues.playerLockImage.SetActive (false);
			buyAndPlayBtn [0].gameObject.SetActive (false);
			buyAndPlayBtn [1].interactable = true;
			UpgradeButton.interactable = true;
		}

		if (PlayerPrefs.GetInt ("UnlockAllBikes", 0) == 1) {
			buyAndPlayBtn [2].gameObject.SetActive (false);
			
		}
		// Bike speed is treated as a 0-100 scale for the bar. For example, speed 60 fills 0.6 of
		// it.
		specBar.fillAmount = ((float)data.bikes [playerIndex].speed) / 100;
	}

	void UnlockLevels()
	{
		// Reloads from the save, so any changes in data that were not saved are dropped. It then
		// enables the first levelsUnlocked buttons and hides child 0 on each. For example, 3 opens
		// buttons 0 to 2. levelsUnlocked must not exceed levBtns.Length.
		data = SaveAndLoadManager.LoadData ();
		int lU = data.levelsUnlocked; 
		for(int i = 0; i < lU; i++)
		{
			levBtns [i].interactable = true;
			levBtns [i].transform.GetChild (0).gameObject.SetActive (false);
		}

		if (PlayerPrefs.GetInt ("UnlockAllLevels", 0) == 1) {
			buyAndPlayBtn [3].gameObject.SetActive (false);
		}
	}

	public void UnlockAllLevels()
	{
		// Saves before calling UnlockLevels, because that method reloads data from the save. 10 is
		// also the value UnlockAll compares against.
		data.levelsUnlocked = 10;
		PlayerPrefs.SetInt ("UnlockAllLevels", 1);
		SaveAndLoadManager.SaveData (data);
		UnlockLevels ();
	}

	public void SelectLevel(int index)
	{
		isLevelMode=true;
		// index selects an entry in levs. The bike is playerIndex, unless toLevel is set, in which
		// case lastPlayer wins.
		selectedLevel = levs [index];
		selectedLevel.slectedPlayer = playerIndex;
		if (toLevel) {
			selectedLevel.slectedPlayer = lastPlayer;
		}
		dialogues.loading.SetActive (true);
		StartCoroutine (LoadScene("RaceScene"));
	}

	IEnumerator LoadScene(string sceneName)
	{
		if (Preferences.Instance.RemoveAds == 0) {
			AdsUtility.showBigBanner(BigBannerPosition.Left);
		}
		// The slider follows async.progress until the load is ready and held.
		AsyncOperation async = SceneManager.LoadSceneAsync (sceneName);
		// While activation is held back, Unity's load progress stops at 0.9. That lets the loop
		// end there, and the scene waits until activation is allowed.
		async.allowSceneActivation = false;
		while (async.progress < 0.9f) {
			loadingSlider.value = async.progress;
			yield return null;
		}
		Debug.Log ("Scene Stoped");
		// Keeps the loaded scene waiting 4 more seconds before switching to it.
		yield return new WaitForSeconds(4f);
		async.allowSceneActivation = true;
		Debug.Log ("Scene Loaded");

		Ads (6);

	}

	public void SelectPlayer(int index)
	{
		selectedLevel.slectedPlayer = index;
	}

	public void BuyCoins()
	{
		dialogues.iapPanel.SetActive (true);
	}

	public void WatchVideoAd()
	{
	}

	void AddNewBike()
	{
		int playerU = data.playersUnlocked;
		playerU +=1;
		data.balance -= playerPrices [playerIndex];
		data.playersUnlocked  = playerU;
		SaveAndLoadManager.SaveData (data);
		UnlockPlayers ();
		UpdateBalanceUI ();
		dialogues.InsufficientPanel.SetActive (false);
		dialogues.buyPanel.SetActive (false);
	}

	public void RemoveAdsUp()
	{

	}
	public void Exit()
	{
		Application.Quit ();
	}

	public void OnShowLeaderBoard()
	{
	}

	public void OnAddScoreToLeaderBorad(int score)
	{
		// A score is sent only when the network is reachable and the local user is signed in.
		// Otherwise it is dropped, and the result of a report is only logged.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Social.localUser.authenticated)
			{
				// Report Score

				Social.ReportScore(score, GameManager1.Instance.leaderBoardID, (bool success) =>
					{
						if (success) Debug.Log("Update Score Success");
						else Debug.Log("Update Score Fail");
					});
			}
		}
	}

	public void UpgradeBike()
	{
		BikeData bd = data.bikes [playerIndex];
		int localBal = data.balance;
		// The price is looked up before the max check, so upgradePrices needs an entry at index
		// upgradeCount even once the count passes 4.
		if (localBal >= bd.upgradePrices [bd.upgradeCount])
		{
			// Counts 0 to 4 allow five upgrades; at 5 the button shows Max.
			if (bd.upgradeCount > 4) {
				Debug.Log ("Max Upgraded");
				UpgradeButton.interactable = false;
				UpgradeButton.GetComponentInChildren<Text>().text = "Max";
				UpgradeButton.transform.GetChild(1).GetComponent<Text>().text = "Maxed";
				return;
			}
			// Example: balance 1000 and a price of 300 at upgradeCount 2 give balance 700, count 3
			// and speed +10. The changed BikeData is stored back into data.bikes before the save.
			localBal -= bd.upgradePrices [bd.upgradeCount];
			bd.upgradeCount++;
			bd.speed += 10;
			data.bikes [playerIndex] = bd;
			if (localBal < 0)
				localBal = 0;
			data.balance = localBal;
			SaveAndLoadManager.SaveData (data);
			// Shows the next price only while another upgrade remains, which keeps the lookup at
			// index 4 or below.
			if (bd.upgradeCount <= 4)
				UpgradeButton.transform.GetChild (1).GetComponent<Text> ().text = data.bikes [playerIndex].upgradePrices [data.bikes [playerIndex].upgradeCount].ToString ();
			UpdateBalanceUI ();
			Debug.Log ("Upgraded to " + bd.upgradeCount);
		    specBar.fillAmount = ((float)(data.bikes [playerIndex].speed)/100);
			Debug.Log (data.bikes [playerIndex].speed/100);
		}
		else
		{
			dialogues.InsufficientPanel.SetActive (true);
		}
		MaxCheck ();
	}

	void MaxCheck()
	{
		// When not maxed, the second child shows the next step's price. For example, upgradeCount
		// 2 shows upgradePrices[2].
		if (data.bikes [playerIndex].upgradeCount > 4) {
			UpgradeButton.interactable = false;
			UpgradeButton.GetComponentInChildren<Text>().text = "Max";
			UpgradeButton.transform.GetChild(1).GetComponent<Text>().text = "Maxed";
		} else {
			// This only ever enables the button, so a locked bike keeps the disabled state that
			// UnlockPlayers set.
			if (!data.bikes [playerIndex].locked) {
				UpgradeButton.interactable = true;
			}
			UpgradeButton.GetComponentInChildren<Text>().text = "Upgrade";
			UpgradeButton.transform.GetChild(1).GetComponent<Text>().text = data.bikes [playerIndex].upgradePrices [data.bikes [playerIndex].upgradeCount].ToString ();
		}

	}

	public void PurchseCoins(int id)
	{
		Purchaser.Instance.BuyInapp (id);
	}

	public void UnlockAll()
	{
		// The unlock-all offer hides when its own flag is set, or when ads are removed, all 10
		// levels are open and every bike is unlocked, all at once.
		if (PlayerPrefs.GetInt ("UnlockAll", 0) == 1 || ( Preferences.Instance.RemoveAds == 1 && data.levelsUnlocked == 10&&PlayerPrefs.GetInt("UnlockAllBikes")==1))
		{
            dialogues.unlockAll.SetActive (false);
			unlockAllButton.SetActive (false);
        } else {
            dialogues.unlockAll.SetActive (true);
			unlockAllButton.SetActive (true);
        }
        if(data.levelsUnlocked == 10)
        {
            buyAndPlayBtn[2].gameObject.SetActive(false);
        }
    }	
public GameObject LevelBackground_Image;
    /// <summary>
    /// Target local x of LevelBackground_Image. Each page step moves it by 2208 relative to this
    /// value, so it must start equal to the image's real x.
    /// </summary>
    public int c_Position;
    public GameObject PrevButton;
    public GameObject NextButton;
    /// <summary>
    /// Page index for the level background, kept at 0 or 1 by btnNext and btnPrivious.
    /// </summary>
    int move = 0;
    public void btnNext()
    {
        PrevButton.SetActive(true);
        if (move < 1)
        {
            move = move + 1;
			// Example: c_Position 0 becomes -2208 on Next and returns to 0 on Previous, each
			// tweened linearly over 0.3 s.
			c_Position -= 2208;
            if (move == 1)
            {
                NextButton.gameObject.SetActive(false);
            }
            iTween.MoveTo(LevelBackground_Image, iTween.Hash("x", c_Position, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear));

        }
    }
    public void btnPrivious()
    {
        NextButton.SetActive(true);
        if (move > 0)
        {
            move = move - 1;
			c_Position += 2208;
            if (move == 0)
            {
                PrevButton.SetActive(false);
            }
            iTween.MoveTo(LevelBackground_Image, iTween.Hash("x", c_Position, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear));

        }
    }

}

/*
 * Drives the game through scripted clicks, touches and waits from the inherited Game helpers, then
 * checks scene objects, UI text, audio, time scale and saved progress. The tests cover level
 * setup, the countdown, checkpoints and the board, rival riding, winning, losing, unlocking, time
 * scoring, the shark, bonus mode, pause, reset and scene loading. State is shared through the
 * GameManager singleton and the Save and Social statics, and the tests expect a starting balance
 * of 1000.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Game
{
	/// <summary>
	/// Read fresh on each use, because a restart replaces the singleton.
	/// </summary>
	static GameManager Manager { get { return GameManager.Instance; } }
	/// <summary>
	/// Queried on every access so that it reflects the bikes in the current scene.
	/// </summary>
	static BikeAI[] Rivals { get { return Object.FindObjectsOfType<BikeAI>(); } }

	[Fact]
	public void LevelSetUpPlacesTheBikeAndHoldsTimeUntilTheInstructionsAreRead()
	{
		// Level 2 is expected to use its own spawn and start points and to add 40 to a bike power
		// of 100.
		Run("click SelectLevel 2", LoadingHold);
		Assert.Equal(Find("spawnPoints2").transform.position, Find("Player").transform.position);
		Assert.Equal(100 + 40, Get<BikeControl>("Player").bikeSetting.bikePower);
		Assert.Equal("Player", Get<BikeCamera>("MainCamera").target.name);
		Assert.Equal("startPoint", Get<Pointer>("pointer").target.name);
		Assert.Equal(Find("startPoints2").transform.position, Find("startPoint").transform.position);
		Assert.Equal("0 / 5", Text("pointText"));
		// One HideInstruction click leaves the panel open and the countdown held at 3; only a
		// second click closes it, after which the clock moves from 3 to 2 within 1.5 s.
		Run("touch startPoint", "wait 3", "click HideInstruction");
		Assert.Equal("3", Text("countDownText"));
		Assert.True(Active("instruction"));
		Run("click HideInstruction", "wait 1.5");
		Assert.False(Active("instruction"));
		Assert.Equal("2", Text("countDownText"));
	}

	[Fact]
	public void TheCountdownStartsTheRace()
	{
		Run("click SelectLevel 0", LoadingHold, "click HideInstruction", "click HideInstruction", "touch startPoint");
		Assert.Equal("3", Text("countDownText"));
		Assert.False(Manager.playerControl.activeControl);
		// The player's marker is green and every rival's marker is red.
		Assert.Equal(Color.green, Manager.playerBike.mySlider.GetComponentInChildren<Image>().color);
		Assert.All(Rivals, r => Assert.Equal(Color.red, r.mySlider.GetComponentInChildren<Image>().color));
		// About 3 s after the start point is touched the text reads Go, and 1.5 s later control is
		// handed over.
		Run("wait 3.2");
		Assert.Equal("Go", Text("countDownText"));
		Run("wait 1.5");
		Assert.True(Manager.onRace);
		Assert.True(Manager.playerControl.activeControl);
		Assert.All(Rivals, r => Assert.Equal(Find("wayPoint0_0").transform.position, r.nav.destination));
		// The checkpoint floats one unit above the first waypoint of route 0.
		Assert.Equal(Find("wayPoint0_0").transform.position + Vector3.up, Find("checkPoint").transform.position);
		Assert.Equal("checkPoint", Get<Pointer>("pointer").target.name);
	}

	[Fact]
	public void ACheckpointCountsMovesOnAndRebuildsTheBoardWithOneRowABike()
	{
		Race(0);
		Run("touch checkPoint");
		// A level has five checkpoints, and each touch moves the checkpoint on to the next
		// waypoint.
		Assert.Equal("1 / 5", Text("pointText"));
		Assert.Equal(Find("wayPoint0_1").transform.position + Vector3.up, Find("checkPoint").transform.position);
		Assert.True(Get<ParticleSystem>("pickEffect").isPlaying);
		Assert.True(Get<AudioSource>("checkPoint").isPlaying);
		Run("touch checkPoint");
		Transform board = Find("gameLeaderBoardContainer").transform;
		// One row for each of the four bikes, with the player first, shown as You and marked
		// green.
		Assert.Equal(4, board.childCount);
		Assert.Equal("1", board.GetChild(0).GetComponentsInChildren<Text>()[0].text);
		Assert.Equal("You", board.GetChild(0).GetComponentsInChildren<Text>()[1].text);
		Assert.Equal(Color.green, board.GetChild(0).GetComponent<Image>().color);
	}

	[Fact]
	public void RivalsRideTheRouteScoreLeanAndStopOnACrash()
	{
		Race(1);
		// Each rival's speed must fall between 6 and 11, that is 9 minus 3 to 9 plus 2.
		Assert.All(Rivals, r => Assert.InRange(r.nav.speed, 9 - 3, 9 + 2));
		float lean = 0;
		// Samples every 0.05 s, for at most 400 frames (20 s), and keeps the largest lean of any
		// rival body; it stops 20 frames after a rival first scores.
		for (int frame = 0, after = 0; frame < 400 && after < 20; frame++)
		{
			Run("wait 0.05");
			lean = System.Math.Max(lean, Rivals.Max(r => Quaternion.Angle(Quaternion.identity, r.bikeBody.localRotation)));
			if (Rivals.Any(r => r.totalPoints > 0)) after++;
		}
		Assert.True(lean > 5);
		// The first finisher is expected to be a rival that has one point, is heading for the
		// second waypoint and is on water.
		BikeAI leader = (BikeAI)Manager.finishersList[0];
		Assert.Equal(1, leader.totalPoints);
		Assert.Equal(Find("wayPoint1_1").transform.position, leader.nav.destination);
		Assert.True(leader.GetComponent<Animator>().parameters["OnWater"] is true);
		Assert.True(leader.splashParticls[0].isPlaying);
		// After a crash the rival's clock and position stay frozen for 1.5 s, and its time runs
		// again within one more second.
		leader.Crash();
		float time = leader.myTime;
		Vector3 place = leader.transform.position;
		Run("wait 1.5");
		Assert.Equal(time, leader.myTime);
		Assert.Equal(place, leader.transform.position);
		Run("wait 1");
		Assert.True(leader.myTime > time);
	}

	[Fact]
	public void ARivalsLapEndsTheRaceAsTooSlow()
	{
		Race(0);
		// If the player scores nothing for 100 s, a rival's lap fails the level and the balance
		// stays at 1000.
		Run("wait 100");
		Assert.True(Active("levelFailed"));
		Assert.Equal("Too Slow !!", Text("failText"));
		Assert.Equal(1000, Save.balance);
	}

	[Fact]
	public void WinningPaysUnlocksTheNextLevelAndFillsTheBoard()
	{
		// Cleared so that the best score read later comes from this win alone.
		Social.bestScores.Clear();
		Race(0);
		Win();
		Assert.True(Active("levelComplete"));
		// The 400 total is added to the 1000 balance, giving 1400.
		Assert.Equal("Total \t\t400", Text("totalScoreText"));
		Assert.Equal(1400, Save.balance);
		Assert.Equal(2, Save.levelsUnlocked);
		Assert.Equal("1st", Text("EndText"));
		Transform board = Find("leaderBoardContainer").transform;
		Assert.Equal(4, board.childCount);
		Assert.Equal(new[] { "1", "You", "00:00" }, board.GetChild(0).GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.Equal("LevelCompleteSFX", Get<AudioSource>("FXAudioSource").clip.name);
		Assert.True(Get<AudioSource>("FXAudioSource").isPlaying);
		Assert.Equal(1400, Social.bestScores[GameManager1.Instance.leaderBoardID]);
		// Each rival row shows whole minutes and seconds; for example myTime 65.4 shown as 01:05
		// leaves 0.4, which must fall between 0 and 1.5.
		for (int i = 1; i < board.childCount; i++)
		{
			Text[] row = board.GetChild(i).GetComponentsInChildren<Text>();
			string[] shown = row[2].text.Split(':');
			float time = Manager.finishersList.First(b => b.playerName == row[1].text).myTime;
			Assert.InRange(time - (int.Parse(shown[0]) * 60 + int.Parse(shown[1])), 0, 1.5f);
		}
		// Touching a checkpoint after the win must not pay again.
		Run("touch checkPoint");
		Assert.Equal(1400, Save.balance);
	}

	[Fact]
	public void LevelsUnlockOnlyFromTheHighestAndNeverPastTen()
	{
		Race(0);
		Win();
		Run("click MenuFunc", "wait 0.1");
		Race(0);
		Win();
		// Winning level 0 a second time does not raise the unlock count past 2.
		Assert.Equal(2, Save.levelsUnlocked);
		Run("click MenuFunc", "wait 0.1", "click UnlockAllLevels");
		// Level index 9 is the tenth level; winning it shows finalComplete instead of
		// levelComplete and leaves the unlock count at 10.
		Race(9);
		Win();
		Assert.True(Active("finalComplete"));
		Assert.False(Active("levelComplete"));
		Assert.Equal(10, Save.levelsUnlocked);
	}

	[Fact]
	public void LosingShowsTheReasonOnceAndPaysNothing()
	{
		Race(0);
		Manager.GameOver(false, "Crashed");
		Assert.True(Active("levelFailed"));
		Assert.Equal("Crashed", Text("failText"));
		Assert.Equal("LevelFailedSFX", Get<AudioSource>("FXAudioSource").clip.name);
		// After a loss, a later win call changes nothing and pays nothing.
		Manager.GameOver(true, string.Empty);
		Assert.False(Active("levelComplete"));
		Assert.Equal(1000, Save.balance);
	}

	[Fact]
	public void TheTimeBonusCountsWholeSecondsAndTimesReadMinutesAndSeconds()
	{
		// The expected values fit 150 minus the whole seconds: 95.9 gives 150 − 95 = 55, and 160.2
		// gives 150 − 160 = −10.
		Assert.Equal(55, TimeManager.Instance.GetPointsByTime(95.9f));
		Assert.Equal(-10, TimeManager.Instance.GetPointsByTime(160.2f));
		// 125.7 s is cut to 125 s, which is 2 min 5 s.
		Assert.Equal("02:05", TimeManager.Instance.GiveMyTime(125.7f));
	}

	[Fact]
	public void TheSharkChasesCatchesAndEndsTheRace()
	{
		// The log from the race setup must hold no null-reference error.
		Assert.DoesNotContain("NullReferenceException", Race(0));
		Run("touch water", "wait 0.6");
		NavMeshRandomMove shark = Get<NavMeshRandomMove>("shark");
		Assert.True(shark.isInRange);
		Assert.Equal(Find("Player").transform.position, shark.nav.destination);
		// Within 6 s the shark catches the rider, the ragdoll is parented to the shark, the water
		// collider is turned off and the rivals leave water mode.
		string caught = Output("wait 6");
		Assert.True(Get<BikeAnimation>("BikerMan0").crashed);
		Assert.Equal("Jaws", Find("ragDollBody0").transform.parent.name);
		Assert.False(Get<MeshCollider>("water").enabled);
		Assert.True(Rivals[0].GetComponent<Animator>().parameters["OnWater"] is false);
		caught += Output("wait 2");
		// Over the whole 8 s this message must appear exactly once.
		Assert.Single(Regex.Matches(caught, "Chuss"));
		Assert.Equal("BEWARE OF THE SHARKS IN THE OCEAN.", Text("failText"));
		Assert.False(Manager.playerControl.enabled);
	}

	[Fact]
	public void BonusModeShowsItsCountersAndTheClockCountsDown()
	{
		Run("click ToModeSelection", "click BonusMode", LoadingHold);
		Assert.True(Active("BonusPoints"));
		Assert.True(Active("Timer"));
		Assert.Equal("bonusPoints0", Get<Pointer>("pointer").target.name);
		Assert.Equal("1000", Text("pointText"));
		Assert.Equal("03:59", Text("Timer_txt"));
		// While the instructions are open the bonus clock stays at 03:59.
		Run("wait 2");
		Assert.Equal("03:59", Text("Timer_txt"));
		Run("click HideInstruction", "wait 2");
		Assert.Equal("03:57", Text("Timer_txt"));
	}

	[Fact]
	public void TheBonusClockTurnsRedAndEndsInFailure()
	{
		Run("click ToModeSelection", "click BonusMode", LoadingHold, "click HideInstruction", "wait 223");
		// 239 − 223 leaves 16 s; the text is still white at 00:16 and turns red one second later.
		Assert.Equal("00:16", Text("Timer_txt"));
		Assert.Equal(Color.white, Get<Text>("Timer_txt").color);
		Run("wait 1");
		Assert.Equal(Color.red, Get<Text>("Timer_txt").color);
		Run("wait 15");
		Assert.Equal("00:00", Text("Timer_txt"));
		Assert.True(Active("levelFailed"));
		// When time runs out the level fails and the time scale drops to 0.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TheCoinBurstFliesThreeCoinsAndPaysFifty()
	{
		Run("click ToModeSelection", "click BonusMode", LoadingHold, "click HideInstruction", "enable coinBurst", "wait 0.2");
		// The burst adds three coins under canvasParent; two seconds later they are gone and 50
		// has been added to the balance.
		Assert.Equal(3, Find("canvasParent").transform.childCount);
		Run("wait 2");
		Assert.Equal(0, Find("canvasParent").transform.childCount);
		Assert.Equal(1050, Save.balance);
		Assert.Equal("1050", Text("pointText"));
	}

	[Fact]
	public void PauseHoldsAudioAndTimeUntilPressedAgain()
	{
		Race(0);
		Run("click Pause");
		Assert.True(Active("pause"));
		Assert.True(AudioListener.pause);
		Assert.False(Get<AudioSource>("Background_SFX").isPlaying);
		// Pausing sets the time scale to 0.001 rather than 0, and pressing Pause again brings back
		// 1 and the audio.
		Assert.Equal(0.001f, Time.timeScale);
		Run("click Pause");
		Assert.False(Active("pause"));
		Assert.True(Active("GameplayUI"));
		Assert.False(AudioListener.pause);
		Assert.True(Get<AudioSource>("Background_SFX").isPlaying);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ResetLiftsAndLevelsTheBike()
	{
		Race(0);
		Find("Player").transform.rotation = Quaternion.Euler(30, 90, 40);
		Run("click ResetBike");
		Assert.True(Get<Rigidbody>("Player").velocity.y > 0);
		// Reset gives an upward velocity and keeps only the yaw of 90°, to within 1 degree.
		Assert.Equal(0, Quaternion.Angle(Quaternion.Euler(0, 90, 0), Find("Player").transform.rotation), 1);
	}

	[Fact]
	public void RestartMenuAndNextLoadTheirScenes()
	{
		Race(0);
		GameManager first = Manager;
		Run("click Restart");
		// Restart must build a new manager instance.
		Assert.NotSame(first, Manager);
		Assert.True(Active("instruction"));
		Run("click MenuFunc");
		Assert.True(Active("mainMenu"));
		// With all players unlocked, RightPlayer selects index 1, and Next from a level returns to
		// level selection.
		Run("click RightPlayer", "click UnlockAllPlayers", "click SelectLevel 0", LoadingHold, "click Next");
		Assert.True(Active("levelSelection"));
		Assert.Equal(1, Menu.Instance.selectedLevel.slectedPlayer);
	}
}

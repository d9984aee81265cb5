// One short test a job of ../shared/JOBS.md, each through the scenes that the start program
// builds, driven by its commands; then the rules those jobs rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game end to end through Program: Start relaunches it, Do feeds text commands such as
/// tap, wait, key, slide, tilt and touch, and checks read live objects, UI label texts, PlayerPrefs
/// and the logged output. Game opens map1 or the endless map with wave spawning off, Spawn places
/// enemies beside the hero, and Drop puts items at given points. Engine state, the prefs file and
/// environment variables are shared by the whole process, so tests run one at a time.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Start points PLAYERPREFS at this one file and deletes it first, so no test reads records
	/// saved by another.
	/// </summary>
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "jobtests-prefs.txt");

	static string Start()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
		File.Delete(prefs);
		Program.Start();
		return string.Join("\n", Engine.log);
	}

	/// <summary>
	/// Runs the commands in the given order and joins their outputs, so one Contains check covers a
	/// whole sequence.
	/// </summary>
	static string Do(params string[] commands) { return string.Concat(commands.Select(Program.Run)); }

	/// <summary>
	/// Returns the last match in Engine.Objects, or null when there is none, which tests use to
	/// check that a panel is closed.
	/// </summary>
	static GameObject Find(string name) { return Engine.Objects.LastOrDefault(go => go.name == name); }

	/// <summary>
	/// Throws when the object is missing or has no UILabel, so a Text check also fails on a closed
	/// panel.
	/// </summary>
	static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	static float Health { get { return Find("HealthBar").GetComponent<UISlider>().value; } }

	static CharactorSetup Hero { get { return Find("Player").GetComponent<CharactorSetup>(); } }

	static EnemyAI[] Enemies { get { return Engine.Objects.Select(go => go.GetComponent<EnemyAI>()).Where(e => e && e.collider.enabled).ToArray(); } }

	/// <summary>Starts map1 (or the endless map); without waves only the test's own enemies come.</summary>
	static void Game(bool endless = false, bool waves = false)
	{
		Start();
		// firstGame 1 skips the first-play help panel, so PlayButton goes straight to loading the
		// map.
		PlayerPrefs.SetInt("firstGame", 1);
		Do("tap MapSelectButton");
		if (endless) Do("tap ModeToggle");
		Do("tap PlayButton");
		// Switched off after the load so that wave spawning never starts unless it is asked for.
		Find("SpawnManager").GetComponent<SpawnManager>().enabled = waves;
		// At 0.9 s the hero cannot play yet and WAVE 1 shows by 1.1 s (see
		// WavesFollowEachOtherUntilMap1IsCleared), so this wait puts each test past the opening.
		Do("wait 1.1");
	}

	/// <summary>An enemy of that type at x, z from the hero.</summary>
	static EnemyAI Spawn(EnemyType type, float x, float z)
	{
		Transform point = new GameObject("point").transform;
		point.position = Find("Player").transform.position + new Vector3(x, 0, z);
		SingletonMonoBehaviour<EnemyManager>.Instance.EnemyOn(point, (int)type);
		// Finds the placed enemy by its position, taking the last match in Engine.Objects; throws
		// if none stands within 0.1 of the point.
		return Engine.Objects.Select(go => go.GetComponent<EnemyAI>()).Last(e => e && Vector3.Distance(e.transform.position, point.position) < 0.1f);
	}

	static GameObject Drop(string tag, Vector3 at)
	{
		ItemDropSystem drops = Find("EnemyManager").GetComponent<ItemDropSystem>();
		// HealItem comes from the heal prefab and every other tag from the one weapon prefab, both
		// taken through the object pool.
		GameObject item = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(tag == "HealItem" ? drops.itemPrefab : drops.weaponPrefab, at, Quaternion.identity);
		// The tag alone then tells the weapon kinds apart.
		item.tag = tag;
		return item;
	}

	[Fact]
	public void TitleStartFollowsTheSystemLanguage()
	{
		// Set before Start so the title picks up the language on launch; the variable stays at C
		// after this test.
		Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
		string log = Start() + Do("wait 0.1");
		Assert.Equal("Japanese", Localization.language);
		Environment.SetEnvironmentVariable("LC_ALL", "C");
		Start();
		Do("wait 0.1");
		Assert.Equal("English", Localization.language);
		// Options pause the game (see OptionsPauseHideTheMainPanelAndResume), so loading the title
		// while the panel is open must still leave time running.
		Do("tap OptionButton");
		Application.LoadLevel(0);
		Do("wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("banner show", log);
	}

	[Fact]
	public void MenuPanelsOpenAndGoBack()
	{
		Start();
		Do("tap MapSelectButton");
		Assert.NotNull(Find("MapSelectPanel"));
		Assert.Null(Find("MainPanel"));
		Do("tap MapBackButton", "tap HelpButton");
		Assert.NotNull(Find("HelpPanel"));
		Do("tap BackBUTTON");
		Assert.NotNull(Find("MainPanel"));
		Assert.Null(Find("HelpPanel"));
	}

	[Fact]
	public void BackKeyAsksToQuitGoesBackAndClosesPanels()
	{
		Start();
		// On the title, escape opens the quit box in place of MainPanel and a second escape
		// cancels it; inside help or options, escape closes that panel instead.
		Do("key escape");
		Assert.Equal("ARE YOU SURE YOU WANT TO QUIT THE GAME?", Text("ExplainLabel"));
		Assert.Null(Find("MainPanel"));
		Do("key escape");
		Assert.Null(Find("ExplainLabel"));
		Assert.NotNull(Find("MainPanel"));
		Do("tap HelpButton", "key escape");
		Assert.Null(Find("HelpPanel"));
		Do("tap OptionButton", "key escape");
		Assert.Null(Find("OptionPanel(Clone)"));
		Assert.NotNull(Find("MainPanel"));
		// Closing options by escape must also undo their pause.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MapSelectShowsTheSavedRecordsOfEachMode()
	{
		Start();
		// Records go in after Start but before map select opens, since the panel reads them when
		// shown; the wait lets it fill its labels.
		PlayerPrefs.SetInt("map1score", 120);
		PlayerPrefs.SetInt("map1wave", 7);
		PlayerPrefs.SetInt("map1clear", 1);
		PlayerPrefs.SetInt("mapEndless1score", 50);
		Do("tap MapSelectButton", "wait 0.1");
		Assert.Equal(new[] { "120", "7", "TOTAL 20 WAVES" }, new[] { Text("scoreLabel"), Text("waveScoreLabel"), Text("DESCRIPTION") });
		Assert.NotNull(Find("ClearedLabel"));
		Do("tap ModeToggle");
		// Endless mode reads its own keys, so with no endless wave saved it shows 0, and the
		// cleared mark belongs only to the normal mode.
		Assert.Equal(new[] { "50", "0", "ENDLESS WAVE" }, new[] { Text("scoreLabel"), Text("waveScoreLabel"), Text("DESCRIPTION") });
		Assert.Null(Find("ClearedLabel"));
		Do("tap NextButton", "tap PrevButton");
		Assert.Equal("map1", Find("MapSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("50", Text("scoreLabel"));
	}

	[Fact]
	public void FirstStartShowsHelpThenLaterStartsLoadTheMap()
	{
		Start();
		// With no firstGame saved, play opens help with an ok button, and ok then loads map1.
		string log = Do("tap MapSelectButton", "tap PlayButton");
		Assert.Contains("banner hide", log);
		Assert.NotNull(Find("okBUTTON"));
		Assert.Null(Find("BackBUTTON"));
		Assert.Equal(1, PlayerPrefs.GetInt("firstGame", 0));
		Do("tap okBUTTON");
		Assert.Equal("map1", Application.loadedLevelName);
		Start();
		PlayerPrefs.SetInt("firstGame", 1);
		Do("tap MapSelectButton", "tap ModeToggle");
		// Called directly, the start handler shows a loading panel first and loads the endless map
		// after a short wait.
		Find("Camera").GetComponent<TitleGUI>().MapSelectStartButtonClicked();
		Assert.NotNull(Find("LoadingPanel(Clone)"));
		Do("wait 0.1");
		Assert.Equal("mapEndless1", Application.loadedLevelName);
	}

	[Fact]
	public void ConfirmBoxRestartsReturnsOrQuits()
	{
		Game();
		Do("tap OptionButton", "tap RestartButton");
		Assert.Equal("ARE YOU SURE YOU WANT TO RESTART?", Text("ExplainLabel"));
		Assert.Null(Find("OptionPanel(Clone)"));
		Do("tap noBUTTON");
		Assert.NotNull(Find("OptionPanel(Clone)"));
		// Yes reloads map1 with an interstitial and leaves time running even though options had
		// paused it.
		string log = Do("tap RestartButton", "tap yesBUTTON", "wait 0.1");
		Assert.Contains("load level map1", log);
		Assert.Contains("interstitial show", log);
		Assert.Equal(1, Time.timeScale);
		Do("tap OptionButton", "tap ReturnButton");
		Assert.Equal("LEAVE GAME AND RETURN TO MAIN MENU?", Text("ExplainLabel"));
		Do("tap yesBUTTON", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Do("key escape", "tap yesBUTTON");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void OptionsPauseHideTheMainPanelAndResume()
	{
		Game();
		Do("tap OptionButton");
		Assert.Equal(0, Time.timeScale);
		Assert.Null(Find("MainPanel"));
		Assert.NotNull(Find("LeaveGameBox"));
		Do("tap OptionBackButton");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Find("MainPanel"));
		Start();
		Do("tap OptionButton");
		Assert.Null(Find("LeaveGameBox"));
	}

	[Fact]
	public void SoundSliderSetsTheVolumeOfAllSound()
	{
		Start();
		Do("tap OptionButton", "slide SoundSlider 0.4");
		Assert.Equal(0.4f, AudioListener.volume, 3);
		// The click sound played on closing is logged at the new volume.
		Assert.Contains("sound CLICK volume 0.4", Do("tap OptionBackButton"));
	}

	[Fact]
	public void BloodSliderLabelsAndLimitsTheStains()
	{
		Game();
		Do("tap OptionButton", "slide BloodSlider 0.5");
		Assert.Equal("[FFFFFF]100", Text("Label"));
		Do("slide BloodSlider 1");
		Assert.Equal("[FF0000]UNLIMITED", Text("Label"));
		Do("slide BloodSlider 0.01", "tap OptionBackButton");
		// Stains are placed only after the panel closes, so the 0.01 limit that was set last is
		// the one that applies.
		for (int i = 0; i < 3; i++) SingletonMonoBehaviour<EffectManager>.Instance.BloodSpriteOn(new Vector3(i, 0, 0));
		Assert.Equal(2, Engine.Objects.Count(go => go.name == "Blood(Clone)"));
	}

	[Fact]
	public void AutoEquipDecidesWhetherAPickedWeaponIsTakenInHand()
	{
		Game();
		WeaponManager weapons = Find("WeaponManager").GetComponent<WeaponManager>();
		// This tap turns auto-equip off, so the picked-up SMG adds no weight in hand.
		Do("tap OptionButton", "tap AutoEquipToggle", "tap OptionBackButton");
		Drop("SMG", Vector3.zero);
		Do("wait 0.1");
		Assert.Equal(0, weapons.WeaponWeight);
		// A new options panel announces its toggle, which starts on.
		Do("tap OptionButton", "tap OptionBackButton");
		Drop("Shotgun", Vector3.zero);
		Do("wait 0.1");
		Assert.Equal(4, weapons.WeaponWeight);
	}

	[Fact]
	public void SoundsPlayAndTheEndMutesEffects()
	{
		Game();
		Assert.Contains("sound CLICK", Do("tap OptionButton", "tap OptionBackButton"));
		Hero.Damaged(50);
		Drop("HealItem", Vector3.zero);
		Drop("SMG", new Vector3(0, 0, 0.3f));
		Spawn(EnemyType.POISON, 1, 0).Damaged(100);
		string log = Do("wait 2.5");
		foreach (string sound in new[] { "HEAL", "PICKUP", "DEAD", "POISON loop" }) Assert.Contains("sound " + sound, log);
		Hero.Damaged(100);
		log = Do("wait 1.1");
		Assert.Contains("sound GAMEOVER volume 1\n", log);
		// After the hero dies, an enemy death still plays DEAD, but it is logged at full volume
		// and marked muted; the dot in the pattern matches any one character after DEAD.
		Spawn(EnemyType.NORMAL, 5, 5).Damaged(100);
		Assert.Matches("sound DEAD. volume 1 muted", Do("wait 0.1"));
	}

	[Fact]
	public void AdsShowHideAndComeBack()
	{
		string log = Start();
		// Start alone requests an interstitial and logs activateGF; resuming the app logs
		// activateGF again.
		Assert.Contains("interstitial request", log);
		Assert.Contains("activateGF", log);
		Assert.Contains("GameFeatAppController.show", Do("tap OfferWallButton"));
		Assert.Contains("activateGF", Do("resume"));
		PlayerPrefs.SetInt("firstGame", 1);
		Assert.Contains("banner hide", Do("tap MapSelectButton", "tap PlayButton"));
		log = Do("wait 1", "tap OptionButton", "tap ReturnButton", "tap yesBUTTON");
		Assert.Contains("interstitial show", log);
		// The next interstitial must be requested after the one shown, so the search starts at the
		// show.
		Assert.Contains("interstitial request", log.Substring(log.IndexOf("interstitial show")));
		Assert.Contains("banner show", Do("wait 0.1"));
	}

	[Fact]
	public void WavesFollowEachOtherUntilMap1IsCleared()
	{
		Start();
		PlayerPrefs.SetInt("firstGame", 1);
		// 0.9 s after play the hero is still held; 0.2 s later the first wave is announced.
		Do("tap MapSelectButton", "tap PlayButton", "wait 0.9");
		Assert.False(Hero.isPlay);
		Do("wait 0.2");
		Assert.Equal("WAVE 1", Text("WaveInfo"));
		// Kills every enemy each half second, for at most 2000 rounds or 1000 s of game time,
		// until the result title appears.
		for (int i = 0; i < 2000 && Find("titleLabel") == null; i++)
		{
			foreach (EnemyAI enemy in Enemies) enemy.NonEffectDamaged(1000);
			Do("wait 0.5");
		}
		Assert.Equal("CLEAR", Text("titleLabel"));
		// map1 has 20 waves (TOTAL 20 WAVES in map select), so clearing the last one leaves the
		// counter at 21.
		Assert.Equal("WAVE : 21", Text("waveLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("map1clear", 0));
	}

	[Fact]
	public void EndlessWavesNeverEnd()
	{
		Game(true, true);
		SpawnManager spawn = Find("SpawnManager").GetComponent<SpawnManager>();
		// Loops until wave 22 starts, past the 20 waves of map1, with the same 2000-round cap.
		for (int i = 0; i < 2000 && spawn.waveNumber <= 21; i++)
		{
			foreach (EnemyAI enemy in Enemies) enemy.NonEffectDamaged(1000);
			Do("wait 0.5");
		}
		Assert.Null(Find("titleLabel"));
	}

	[Fact]
	public void TiltMovesTheHeroSlowerWithWeightAndSlow()
	{
		Game();
		Transform hero = Find("Player").transform;
		// Measures how far the hero moves along x over 0.2 s of tilt.
		Func<float> moved = () => { float x = hero.position.x; Do("wait 0.2"); return hero.position.x - x; };
		Do("tilt 1 0");
		float full = moved();
		Assert.True(full > 3);
		Drop("Shotgun", hero.position);
		Do("wait 0.02");
		Assert.Equal(full * 0.8f, moved(), 2);
		SingletonMonoBehaviour<EffectManager>.Instance.slowEffect.Play();
		// With the shotgun still carried, the slow effect brings speed down to 0.4 of full.
		Assert.Equal(full * 0.4f, moved(), 2);
	}

	[Fact]
	public void TouchTurnsTheHeroAndShootsTheEnemyOnTheLine()
	{
		Game();
		EnemyAI enemy = Spawn(EnemyType.NORMAL, 8, 0);
		string log = Do("touch 8 12", "wait 0.3");
		Assert.DoesNotContain("PISTOL", log);
		log = Do("touch 8 0", "wait 0.1", "release");
		// Touching along the enemy's side turns the hero to 90 degrees about y, facing +x where
		// the enemy stands, and fires.
		Assert.Equal(90, Find("Player").transform.eulerAngles.y, 0);
		Assert.Contains("sound PISTOL", log);
		Assert.Contains("effect HitEffect", log);
		Do("touch 8 0", "wait 1.5", "release", "wait 0.1");
		Assert.DoesNotContain(enemy, Enemies);
	}

	[Fact]
	public void EnemiesComeBiteVomitChargeAndPoison()
	{
		Game();
		EnemyAI biter = Spawn(EnemyType.NORMAL, -6, 0);
		Do("wait 1");
		Assert.True(Vector3.Distance(biter.transform.position, Find("Player").transform.position) < 4);
		Do("wait 1.5");
		Assert.True(Health < 1);
		biter.Damaged(100);
		Do("wait 0.1");
		// A GERO enemy 3.5 behind the hero hits with BLASTER_HIT and leaves the hero slowed.
		EnemyAI gero = Spawn(EnemyType.GERO, 0, -3.5f);
		Assert.Contains("sound BLASTER_HIT", Do("wait 1.5"));
		Assert.True(SingletonMonoBehaviour<EffectManager>.Instance.slowEffect.isPlaying);
		gero.Damaged(100);
		EnemyAI tackle = Spawn(EnemyType.TACKLE, 4, 0);
		Do("wait 0.45");
		Assert.True(tackle.rigidbody.velocity.magnitude > 5);
		tackle.Damaged(100);
		Spawn(EnemyType.POISON, 0, 6).Damaged(100);
		Do("wait 0.7");
		Assert.NotNull(Find("PoisonArea(Clone)"));
		// The biter killed earlier sinks below the floor or is put away, and is inactive 3 s
		// later.
		Assert.True(biter.transform.position.y < 0 || !biter.gameObject.activeSelf);
		Do("wait 3");
		Assert.False(biter.gameObject.activeSelf);
		EnemyAI dying = Spawn(EnemyType.NORMAL, -1.2f, 0);
		Do("wait 0.1");
		dying.Damaged(100);
		Assert.DoesNotContain("sound ATTACK", Do("wait 1"));
	}

	[Fact]
	public void HitsKnockBackAndHurtAndTheHeroDiesOnce()
	{
		Game();
		Spawn(EnemyType.NORMAL, -1.2f, 0);
		// A normal enemy 1.2 to the hero's left bites within 0.7 s, taking a tenth of the health
		// and knocking the hero toward +x.
		Do("wait 0.7");
		Assert.Equal(0.9f, Health, 3);
		Assert.True(Find("Player").rigidbody.velocity.x > 1);
		Assert.True(Find("Splatter").GetComponent<TweenAlpha>().enabled);
		Hero.Damaged(100);
		Hero.Damaged(100);
		Assert.Equal(0, Health);
		string log = Do("wait 1.1");
		Assert.Equal(1, log.Split("GAMEOVER").Length - 1);
		Assert.Equal("GAME OVER", Text("titleLabel"));
	}

	[Fact]
	public void KillsScoreTimesTheStreakWhichDrains()
	{
		Game();
		Spawn(EnemyType.NORMAL, 5, 5).Damaged(100);
		Spawn(EnemyType.NORMAL, -5, 5).Damaged(100);
		Do("wait 0.1");
		// One kill alone scores 10 (see ResultSavesNewBestsAndAddsUpKills), so 30 is 10 at streak
		// 1 plus 20 at streak 2, after which the streak reads 3.
		Assert.Equal("30", Text("ScoreNumberLabel"));
		Assert.Equal("3", Text("StreakLabel"));
		Do("wait 8");
		Assert.Equal("2", Text("StreakLabel"));
		Do("wait 12");
		Assert.Equal("1", Text("StreakLabel"));
	}

	[Fact]
	public void DropsArePickedUpAndFlownOffItemsPutAway()
	{
		Game();
		ItemDropSystem drops = Find("EnemyManager").GetComponent<ItemDropSystem>();
		// Seeding makes the drop rolls repeatable, so with seed 1 the SMG comes before any heal or
		// shotgun drop.
		UnityEngine.Random.seed = 1;
		for (int i = 0; i < 50 && !Engine.Objects.Any(go => go.tag == "SMG"); i++) drops.DropChance(new Vector3(0, 0, 6));
		Assert.DoesNotContain(Engine.Objects, go => go.tag == "HealItem" || go.tag == "Shotgun");
		Hero.Damaged(50);
		Drop("HealItem", Vector3.zero);
		string screen = Do("touch 0 6", "release", "wait 1.5", "tilt 0 1", "wait 0.5", "tilt 0 0");
		Assert.Equal(0.75f, Health, 3);
		Assert.Contains("HEALTH UP", screen);
		// Once picked up, the SMG leaves the drop table, and its weight of 2 counts in hand.
		Assert.DoesNotContain(drops.data, d => d.tag == "SMG");
		Assert.Equal(2, Find("WeaponManager").GetComponent<WeaponManager>().WeaponWeight);
		GameObject lost = Drop("Rifle", new Vector3(23, 0, 0));
		Do("wait 0.1");
		Assert.False(lost.activeSelf);
	}

	[Fact]
	public void AfterTheFirstSMGOnlyUnlockedItemsDrop()
	{
		Game();
		ItemDropSystem drops = Find("EnemyManager").GetComponent<ItemDropSystem>();
		// Drops are spread over ten x positions; the SMG leaves the table after its first drop,
		// and locked weapons never roll.
		for (int i = 0; i < 100; i++) drops.DropChance(new Vector3(i % 10, 0, 6));
		Assert.Single(Engine.Objects, go => go.tag == "SMG");
		Assert.True(Engine.Objects.Count(go => go.tag == "HealItem") > 10);
		Assert.DoesNotContain(Engine.Objects, go => go.tag == "Shotgun" || go.tag == "Rifle");
	}

	[Fact]
	public void MessagesShowOneAtATimeOnAFreeLabel()
	{
		Game();
		foreach (string message in new[] { "A", "B", "C" }) SingletonMonoBehaviour<MessageSystem>.Instance.Add(message);
		Do("wait 0.1");
		// Two labels serve at once, so C waits until a label frees about 2 s later and then takes
		// Message0.
		Assert.Equal(new[] { "A", "B" }, new[] { Text("Message0"), Text("Message1") });
		Do("wait 2");
		Assert.Equal("C", Text("Message0"));
	}

	[Fact]
	public void ResultSavesNewBestsAndAddsUpKills()
	{
		Game();
		Spawn(EnemyType.NORMAL, 5, 5).Damaged(100);
		Do("wait 0.1");
		Hero.Damaged(100);
		Do("wait 1.1");
		Assert.Equal(new[] { "SCORE : 10", "WAVE : 1", "KILL : 1" }, new[] { Text("scoreLabel"), Text("waveLabel"), Text("killLabel") });
		// The first run's score is a new best, so the best mark shows and 10 is saved.
		Assert.NotNull(Find("scoreBest"));
		Assert.Equal(10, PlayerPrefs.GetInt("map1score", 0));
		Do("tap RestartButton", "wait 1.1");
		Assert.Equal("map1", Application.loadedLevelName);
		Spawn(EnemyType.NORMAL, 5, 5).Damaged(100);
		Do("wait 0.1");
		Hero.Damaged(100);
		Do("wait 1.1");
		// The same score of 10 again is no new best, but kills add up across runs: 1 + 1 = 2.
		Assert.Null(Find("scoreBest"));
		Assert.Equal(2, PlayerPrefs.GetInt("TotalKill", 0));
	}

	[Fact]
	public void EffectsFlashAndRunForTheirTime()
	{
		Game();
		SingletonMonoBehaviour<EffectManager>.Instance.HitEffectOn(Vector3.zero);
		Assert.NotNull(Find("HitEffect(Clone)"));
		Do("wait 0.3");
		Assert.Null(Find("HitEffect(Clone)"));
		ParticleSystem slow = SingletonMonoBehaviour<EffectManager>.Instance.slowEffect;
		// The hit effect runs for less than 0.3 s; SlowDamaged slows the hero for between 2.9 and
		// 3.1 s.
		Hero.SlowDamaged(1);
		Do("wait 2.9");
		Assert.True(slow.isPlaying);
		Do("wait 0.2");
		Assert.False(slow.isPlaying);
	}

	[Fact]
	public void HealthBarFollowsTheHeroAndGoesWithIt()
	{
		Game();
		GameObject bar = Find("HealthBar");
		Vector3 before = bar.transform.position;
		Do("tilt 1 1", "wait 0.3", "tilt 0 0");
		Assert.True(bar.transform.position.x > before.x && bar.transform.position.y > before.y);
		Camera ui = NGUITools.FindCameraForLayer(bar.layer);
		// Offset of the bar from the hero's position, mapped through the main camera's viewport
		// into the UI camera's world, so it stays fixed wherever the hero goes.
		Func<Vector3> offset = () => bar.transform.position - ui.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(Find("Player").transform.position));
		Vector3 near = offset();
		Find("Player").transform.position = new Vector3(14, 0, 0);
		Do("wait 0.1");
		Assert.Equal(near.x, offset().x, 2);
		UnityEngine.Object.Destroy(Find("Player"));
		Do("wait 0.1");
		// A destroyed Unity object compares as false, so the bar must be destroyed along with the
		// hero.
		Assert.False(bar);
	}
}

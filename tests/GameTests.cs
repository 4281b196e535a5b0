/*
 * xUnit tests that drive the game's scripts scene by scene through the engine host, asserting on
 * object activity, animation clips, console output, PlayerPrefs and the loaded level. The
 * constructor resets the shared static state (preferences, time, input, pending load) and points
 * Engine.build at the example's scene builder. Each test therefore starts from the preferences it
 * sets itself. The assembly attribute turns off parallel runs because all of that state is static.
 * The helpers load a scene and run its first frame, find objects by name, send a message followed
 * by one frame, fake pointer input and capture what the services print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene with the example's builder and drives it frame by frame.
public class GameTests
{
	public GameTests()
	{
		// Invariant culture has the language code "iv", so Application.systemLanguage reads
		// English unless a test switches to "ja".
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		// Reset leaves the scene objects alone; the test's first Load destroys them.
		Engine.Reset();
		Engine.build = Scenes.Build;
	}

	static void Load(string level)
	{
		Engine.Load(level);
		// The frame after loading runs every Awake and Start, so the scene is ready to assert on.
		Scenes.Frame();
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so asking for an inactive or missing one throws
	/// NullReferenceException instead of returning null.
	/// </summary>
	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static bool Shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Instantiated models are named after their resource path plus "(Clone)", such as
	/// "Chara/omu00(Clone)".
	/// </summary>
	static string Child(string name) => GameObject.Find(name).transform.GetChild(0).gameObject.name;

	static void Send(string name, string method, object value = null)
	{
		GameObject.Find(name).SendMessage(method, value);
		Scenes.Frame();
	}

	static void LoadsAfterTheWait(string level)
	{
		// The load must not have happened by 1.1 s and must have happened by 1.2 s, which pins a
		// 1.2 s delay such as GameFinish's.
		string before = Application.loadedLevelName;
		Scenes.Wait(1.1f);
		Assert.Equal(before, Application.loadedLevelName);
		Scenes.Wait(0.1f);
		Assert.Equal(level, Application.loadedLevelName);
	}

	static void Point(float x, float y, bool press = false)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		// The press lasts this one frame only, because each frame clears the input flags at its
		// end.
		Input.buttonDown = press;
		Scenes.Frame();
	}

	static void Swipe(float dx)
	{
		// The swipe presses at (100, 100), moves by dx on the next frame, holds for 0.3 s, then
		// releases for one frame.
		Point(100, 100, true);
		Point(100 + dx, 100);
		Scenes.Wait(0.3f);
		Input.buttonUp = true;
		Scenes.Frame();
	}

	static string Printed(Action act)
	{
		// Captures what act prints, such as the services' lines, and returns it as one string.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		act();
		Console.SetOut(console);
		return printed.ToString();
	}

	static void Pick(RoadControl road, int item)
	{
		// The road is re-rolled up to 1000 times until the wanted item shows, then collected; no
		// frame runs.
		for (int i = 0; i < 1000 && !road.item[item].activeSelf; i++) road.ResetRoad(0);
		road.GetItem();
	}

	[Fact]
	public void TitleStartsTheGameAfterTheWipe()
	{
		PlayerPrefs.SetInt("friendNew", 1);
		Load("title");
		Assert.False(Shown("ranking"));
		Assert.True(Shown("new"));
		Assert.Equal(1, PlayerPrefs.GetInt("getBody0"));
		// Escape counts for one frame and is enough to request quitting.
		Input.escape = true;
		Scenes.Frame();
		Assert.True(Application.quitRequested);
		Send("TitleDirector", "goGame");
		Assert.True(Get<Animation>("wipe").IsPlaying("wipe_in"));
		LoadsAfterTheWait("game");
	}

	[Fact]
	public void TitleButtonsWaitWhileHowToIsOpen()
	{
		PlayerPrefs.SetInt("friendNew", 1);
		Load("title");
		Send("TitleDirector", "goHowto");
		Scenes.Wait(0.2f);
		Assert.True(Get<Animation>("howto").IsPlaying("howTo_pan_in"));
		// While how-to is open, goGame and goFriend are ignored: nothing loads within 1.3 s and
		// the wipe never plays.
		Send("TitleDirector", "goGame");
		Send("TitleDirector", "goFriend");
		Scenes.Wait(1.3f);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Null(Get<Animation>("wipe").playing);
		Send("TitleDirector", "goBackTitle");
		Scenes.Wait(0.2f);
		Assert.True(Get<Animation>("howto").IsPlaying("howTo_pan_out"));
		Send("TitleDirector", "goFriend");
		LoadsAfterTheWait("shop");
		// Reads 0 only if the shop visit stored 0; the default 1 would mean the flag was never
		// touched.
		Assert.Equal(0, PlayerPrefs.GetInt("friendNew", 1));
	}

	[Fact]
	public void LinksAndAdsFollowTheLanguage()
	{
		Load("title");
		// Under invariant culture the English paths run: a URL opens and RevMob shows its ad link.
		Assert.Contains("OpenURL http://apps.example", Printed(() => Send("TitleDirector", "goCalnenia")));
		Load("result");
		Assert.Contains("RevMob.OpenAdLink", Printed(() => Send("ResultDirector", "goMoreGames")));
		CultureInfo.CurrentUICulture = new CultureInfo("ja");
		Load("title");
		// The exact match also proves that nothing else is printed in Japanese.
		Assert.Equal("CalneniaAdManager.Hide\nCalneniaWebView.ShowAppList\n", Printed(() => Send("TitleDirector", "goCalnenia")));
		Load("result");
		Assert.Equal("AppC.Initialize\n", Printed(() => Send("ResultDirector", "goMoreGames")));
	}

	[Fact]
	public void SwipeMovesOneLaneWhileRunning()
	{
		Load("game");
		Swipe(50);
		Vector3 p = GameObject.Find("bou00").transform.position;
		// A 50-pixel swipe moves one lane to x = 1, while z past 3 shows the run still goes on.
		Assert.Equal(1, p.x);
		Assert.True(p.z > 3);
	}

	[Fact]
	public void LanesNeedMoreThanFlicNumAndStayWithinTheRoad()
	{
		Load("game");
		Transform player = GameObject.Find("bou00").transform;
		// An 8-pixel swipe is too short to change lanes, and a second right swipe stops at x = 1.
		Swipe(8);
		Assert.Equal(0, player.position.x);
		Swipe(50);
		Swipe(50);
		Assert.Equal(1, player.position.x);
		// A long left swipe from lane 1 ends at 0.
		Swipe(-300);
		Assert.Equal(0, player.position.x);
	}

	[Fact]
	public void PassedSegmentJumpsAheadAndRollsAgain()
	{
		Load("game");
		RoadControl road = Get<RoadControl>("road0");
		// At 10.3 s road0 is still at 0. By 10.6 s it has jumped by both segments' length, 200,
		// and re-rolled at level 0 with one OK door.
		Scenes.Wait(10.3f);
		Assert.Equal(0, road.transform.position.z);
		Scenes.Wait(0.3f);
		Assert.Equal(200, road.transform.position.z);
		Assert.Equal(new[] { true, false, false, false }, road.kiraiRoot[0].levelObj.Select(o => o.activeSelf));
		Assert.Equal(new[] { true, false, false, false }, road.coin.levelObj.Select(o => o.activeSelf));
		Assert.Single(road.door, d => d.tag == "OK");
	}

	[Fact]
	public void SegmentLevelsFollowTheCountWithEveryFifthABonus()
	{
		Load("game");
		PlayerControl player = Get<PlayerControl>("bou00");
		// The speed is high enough that each frame passes one segment, so frame n re-rolls road (n
		// - 1) % 2.
		player.plSpeed = 6000;
		Scenes.Frame();
		List<int> levels = new List<int>();
		for (int n = 1; n <= 15; n++)
		{
			Scenes.Frame();
			levels.Add(Array.FindIndex(player.road[(n - 1) % 2].kiraiRoot[0].levelObj, o => o.activeSelf));
		}
		// Counts 1 to 4 give level 0 and 6 to 9 give level 1, and 11 to 14 give level 2, with
		// every fifth a bonus at level 3.
		Assert.Equal(new[] { 0, 0, 0, 0, 3, 1, 1, 1, 1, 3, 2, 2, 2, 2, 3 }, levels);
	}

	[Fact]
	public void RollShowsThePanelOfTheOkDoorAndCoinsUntilBought()
	{
		// A fixed seed makes the rolls repeatable; the second Rolls call continues the same
		// generator.
		UnityEngine.Random.seed = 1;
		SortedSet<int> Rolls()
		{
			Load("game");
			RoadControl road = Get<RoadControl>("road0");
			SortedSet<int> items = new SortedSet<int>();
			for (int i = 0; i < 200; i++)
			{
				road.ResetRoad(0);
				int panel = Array.FindIndex(road.panel, o => o.activeSelf);
				// Panel p marks door (p + 2) % 3 as OK: panel 0 marks door 2, panel 1 door 0,
				// panel 2 door 1.
				Assert.Equal("OK", road.door[(panel + 2) % 3].tag);
				Assert.Single(road.door, d => d.tag == "OK");
				items.Add(Array.FindIndex(road.item, o => o.activeSelf));
			}
			return items;
		}
		// Without upgrades only items 0 and 3 appear; magnet and clone levels unlock items 1 and
		// 2.
		Assert.Equal(new[] { 0, 3 }, Rolls());
		PlayerPrefs.SetInt("MagnetLevel", 1);
		PlayerPrefs.SetInt("BunsinLevel", 1);
		Assert.Equal(new[] { 0, 1, 2, 3 }, Rolls());
	}

	[Fact]
	public void ItemsGiveCoinsMagnetClonesAndBoxes()
	{
		PlayerPrefs.SetInt("CoinLevel", 2);
		PlayerPrefs.SetInt("MagnetLevel", 2);
		PlayerPrefs.SetInt("BunsinLevel", 2);
		Load("game");
		RoadControl road = Get<RoadControl>("road1");
		PlayerControl player = Get<PlayerControl>("bou00");
		Pick(road, 1);
		// At magnet level 2 the magnet lasts between 19.9 and 20.1 seconds.
		Scenes.Wait(19.9f);
		Assert.True(player.magnet.activeSelf);
		Scenes.Wait(0.2f);
		Assert.False(player.magnet.activeSelf);
		Pick(road, 2);
		// Clone level 2 shows two of the three clones.
		Assert.Equal(new[] { true, true, false }, player.bunsin.Select(b => b.activeSelf));
		Pick(road, 0);
		Pick(road, 3);
		player.AddPlayer(0);
		player.DelPlayer(0);
		Assert.Equal(200, PlayerPrefs.GetInt("gameCoinNow"));
		Assert.Equal(1, PlayerPrefs.GetInt("boxNow"));
	}

	[Fact]
	public void HitWithoutClonesEndsTheRun()
	{
		Load("game");
		Scenes.Wait(3.05f);
		Send("bou00", "DelPlayer", 2);
		Assert.False(Shown("bou00"));
		Assert.Equal(2, PlayerPrefs.GetInt("whatDie"));
		// The stored distance is the player's whole z, 30 after about three seconds.
		Assert.Equal(30, PlayerPrefs.GetInt("distNow"));
		LoadsAfterTheWait("result");
	}

	[Fact]
	public void HitWithACloneLosesItAndLandsBack()
	{
		Load("game");
		PlayerControl player = Get<PlayerControl>("bou00");
		// One clone lets a hit take the clone instead of ending the run; the player is thrown
		// above 1.2, lands within a second and is tagged Player again.
		player.AddPlayer(1);
		Send("bou00", "DelPlayer", 0);
		Assert.False(player.bunsin[0].activeSelf);
		Assert.Equal("Bunsin", player.gameObject.tag);
		Assert.True(player.transform.position.y > 1.2f);
		Scenes.Wait(1);
		Assert.Equal(0, player.transform.position.y);
		Assert.Equal("Player", player.gameObject.tag);
		Assert.True(Shown("bou00"));
	}

	[Fact]
	public void ResultShowsTheRunAndGivesItsBox()
	{
		foreach (var (key, value) in new[] { ("distNow", 120), ("gameCoinNow", 300), ("boxNow", 1), ("best", 100), ("bestCoin", 500), ("total", 1000), ("totalCoin", 50) })
		{
			PlayerPrefs.SetInt(key, value);
		}
		Load("result");
		Assert.Equal(new[] { "120", "120", "300", "500" }, new[] { "record", "best", "recordCoin", "bestCoin" }.Select(n => Get<UILabel>(n).text));
		// 120 beats the best of 100, while 300 coins stay below 500; totals add the run: 1000 +
		// 120 = 1120 and 50 + 300 = 350.
		Assert.Equal((120, 500, 1120, 350), (PlayerPrefs.GetInt("best"), PlayerPrefs.GetInt("bestCoin"), PlayerPrefs.GetInt("total"), PlayerPrefs.GetInt("totalCoin")));
		Assert.False(Shown("back0"));
		Assert.True(Shown("back1"));
		Assert.False(Shown("ranking"));
		// The box clone appears between 1.45 and 1.55 seconds after the first frame.
		Scenes.Wait(1.45f);
		Assert.False(Shown("gacha(Clone)"));
		Scenes.Wait(0.1f);
		Assert.True(Shown("gacha(Clone)"));
		// Spaces in the tweet text are sent as %20.
		Assert.Contains("text=I%20ran%20120m%20in", Printed(() => Send("ResultDirector", "goTweet")));
		Send("ResultDirector", "goGame");
		LoadsAfterTheWait("game");
	}

	[Fact]
	public void ResultPictureBoxesOneAtATimeAndDigits()
	{
		PlayerPrefs.SetInt("whatDie", 1);
		PlayerPrefs.SetInt("boxNow", 2);
		Load("result");
		Assert.True(Shown("back0"));
		Assert.False(Shown("back1"));
		Assert.True(Shown("back2"));
		// With two boxes only one clone exists at a time; destroying it brings the next one within
		// 0.1 s.
		Scenes.Wait(2);
		GameObject box = GameObject.Find("gacha(Clone)");
		Scenes.Wait(1);
		Assert.Single(Engine.objects, g => g.name == "gacha(Clone)");
		UnityEngine.Object.Destroy(box);
		Scenes.Wait(0.1f);
		Assert.NotSame(box, GameObject.Find("gacha(Clone)"));
		Assert.True(Shown("gacha(Clone)"));
		ResultDirector director = Get<ResultDirector>("ResultDirector");
		// GoKeta pads to four digits with zeros and leaves longer numbers as they are.
		Assert.Equal(new[] { "0007", "0042", "0123", "12345" }, new[] { 7, 42, 123, 12345 }.Select(director.GoKeta));
		Send("ResultDirector", "goBack");
		LoadsAfterTheWait("title");
	}

	[Fact]
	public void ShopMenusSwapAndBackLeadsToTheTitle()
	{
		Load("shop");
		UIMultiMenu menu = Get<UIMultiMenu>("menu");
		// Switching from menu 0 to 2 plays menu00_out on the current menu and menu02_in on the new
		// one.
		Send("menu", "menuButton02");
		Assert.True(menu.menuObj[0].animation.IsPlaying("menu00_out"));
		Assert.True(menu.menuObj[2].animation.IsPlaying("menu02_in"));
		Send("ShopDirector", "goBack");
		LoadsAfterTheWait("title");
	}

	[Fact]
	public void CurrentMenuButtonDoesNothing()
	{
		Load("shop");
		UIMultiMenu menu = Get<UIMultiMenu>("menu");
		// Pressing the current menu's button plays nothing, and a repeat press of menu01 keeps
		// menu01_in.
		menu.menuButton00();
		Assert.Null(menu.menuObj[0].animation.playing);
		menu.menuButton01();
		menu.menuButton01();
		Assert.True(menu.menuObj[1].animation.IsPlaying("menu01_in"));
	}

	[Fact]
	public void ModelsChangeWithEffectsAndPauseHolds()
	{
		Load("game");
		Scenes.Wait(0.1f);
		// The first model shows at once and is replaced about every five seconds, with effects
		// spawned alongside.
		Assert.Equal("Chara/omu00(Clone)", Child("niku"));
		Scenes.Wait(5);
		Assert.Equal("Chara/omu01(Clone)", Child("niku"));
		Assert.Equal(2, Engine.objects.Count(g => g.name == "Effect/eff_niku(Clone)"));
		// Pausing holds the model; once it resumes, the next change skips omu02.
		Send("niku", "Pause");
		Scenes.Wait(5.2f);
		Assert.Equal("Chara/omu01(Clone)", Child("niku"));
		Scenes.Wait(0.5f);
		Assert.Equal("Chara/omu03(Clone)", Child("niku"));
	}

	[Fact]
	public void ModelsSkipLevelTwoStopAtFiveAndChangeOnlyInSceneOne()
	{
		Load("game");
		// A one-second endTime speeds the changes: omu01 at 1.1 s, then omu03 skipping omu02, then
		// omu04 with the death effect. After that the model stays, and the old model is removed
		// each time.
		Get<NikuControl>("niku").endTime = 1;
		Scenes.Wait(1.1f);
		Assert.Equal("Chara/omu01(Clone)", Child("niku"));
		Scenes.Wait(1);
		Assert.Equal("Chara/omu03(Clone)", Child("niku"));
		Scenes.Wait(1);
		Assert.Equal("Chara/omu04(Clone)", Child("niku"));
		Assert.True(Shown("Effect/eff_niku_death(Clone)"));
		Scenes.Wait(2);
		Assert.Equal("Chara/omu04(Clone)", Child("niku"));
		Assert.Equal(1, GameObject.Find("niku").transform.GetChildCount());
		Load("game");
		Scenes.Wait(0.1f);
		Get<NikuControl>("niku").endTime = 0.5f;
		// A hit without clones ends the run, and the model no longer changes outside scene 1.
		Send("bou00", "DelPlayer", 0);
		Scenes.Wait(1.1f);
		Assert.Equal("Chara/omu00(Clone)", Child("niku"));
	}

	[Fact]
	public void DragMovesTheListOnEnabledAxesOnly()
	{
		Load("shop");
		Point(500, 300, true);
		Point(600, 400);
		Vector3 p = GameObject.Find("list").transform.position;
		Assert.Equal(0, p.x);
		// Dragging 100 pixels up moves the list one unit in y at 100 pixels a unit, while x stays
		// put.
		Assert.Equal(1, p.y, 3);
	}

	[Fact]
	public void ShadowFollowsThePlayerOnXAndZ()
	{
		Load("game");
		Swipe(50);
		PlayerControl player = Get<PlayerControl>("bou00");
		player.AddPlayer(1);
		Send("bou00", "DelPlayer", 0);
		Vector3 p = player.transform.position, shadow = GameObject.Find("shadow").transform.position;
		// The shadow takes the player's x and z but stays on the ground while the player is thrown
		// up.
		Assert.Equal((p.x, 0f, p.z), (shadow.x, shadow.y, shadow.z));
		Assert.True(p.y > 1);
	}

	[Fact]
	public void BoxGetsOneImpulse()
	{
		PlayerPrefs.SetInt("boxNow", 1);
		Load("result");
		Scenes.Wait(1.55f);
		Rigidbody body = GameObject.Find("gacha(Clone)").rigidbody;
		Scenes.Wait(1);
		// A second second adds nothing, so the impulse came once, giving (1, 1, 1) at mass 1.
		Assert.Equal((1f, 1f, 1f), (body.velocity.x, body.velocity.y, body.velocity.z));
	}

	[Fact]
	public void LanguageChoosesSpritesAndLabels()
	{
		Load("title");
		Assert.Equal((false, true, "English"), (Shown("logoJPN"), Shown("logoENG"), Localization.instance.currentLanguage));
		CultureInfo.CurrentUICulture = new CultureInfo("ja");
		Load("title");
		Assert.Equal((true, false, "Japanese"), (Shown("logoJPN"), Shown("logoENG"), Localization.instance.currentLanguage));
		// Loading without a frame lets englishOn be set before Awake and Start run; it forces
		// English even under Japanese culture.
		Engine.Load("title");
		Get<UIAutoLocalize>("UI Root").englishOn = true;
		Scenes.Frame();
		Assert.Equal("English", Localization.instance.currentLanguage);
	}

	[Fact]
	public void AnimationHelpersQueueAndPlay()
	{
		Load("title");
		Animation anim = Get<Animation>("titleAnim");
		Assert.True(anim.IsPlaying("title_in"));
		// title_loop waits behind title_in.
		Assert.Equal(new[] { "title_loop" }, anim.queued);
		Send("startButton", "PlayAnim");
		// PlayAnim plays button_push on the title animation, which clears the queued clip.
		Assert.True(anim.IsPlaying("button_push"));
	}
}

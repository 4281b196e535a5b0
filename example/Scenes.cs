/*
 * Builds each named scene in code, creating its objects, components and the references its scripts
 * read, and steps frames at the target rate. Program and the tests set Engine.build to Build, so
 * Engine.Load clears the old scene and calls back here. Every object made by Obj registers itself
 * in Engine.objects through the GameObject constructor. Its Awake, Start and Update run only at
 * the next Frame. Wait keeps stepping frames until the requested time has passed.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene in code, as its scene file would hold it, and runs frames as the engine does.
/// </summary>
public static class Scenes
{
	public static void Build(string level)
	{
		// Any other level name builds nothing, so Engine.Load leaves an empty scene.
		if (level == "title") Title();
		else if (level == "game") Game();
		else if (level == "result") Result();
		else if (level == "shop") Shop();
	}

	// One frame lasts 1 / targetFrameRate, 60 where nothing set it.
	public static void Frame() => Engine.Step(1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));

	public static void Wait(float seconds)
	{
		// The 0.0001 slack stops float rounding from adding a frame: at 60 fps, Wait(1.1f) adds
		// 1/60 sixty-six times, reaches about 1.1 and stops there instead of running a 67th frame.
		// Wait(0) runs no frame.
		for (float t = 0; t < seconds - 0.0001f; t += Time.deltaTime) Frame();
	}

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		// Parenting lists the object among the parent's children, so it is hidden whenever the
		// parent is and destroyed along with it.
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Each name gets its index appended: Objs("door", 3, …) makes door0, door1 and door2.
	/// </summary>
	static GameObject[] Objs(string name, int count, Transform parent, bool active = true) => Enumerable.Range(0, count).Select(i => Obj(name + i, parent, active)).ToArray();

	static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	static void Title()
	{
		TitleDirector director = Add<TitleDirector>("TitleDirector");
		director.rankingObj = Obj("ranking");
		director.newObj = Obj("new");
		director.howtoObj = Add<Animation>("howto").gameObject;
		director.wipeObj = Add<Animation>("wipe").gameObject;
		director.ad = Add<CalneniaAdManager>("ad");
		director.web = Add<CalneniaWebView>("web");
		SpriteLocalize logo = Add<SpriteLocalize>("logo");
		logo.objJPN = Obj("logoJPN", logo.transform);
		logo.objENG = Obj("logoENG", logo.transform);
		Add<UIAutoLocalize>("UI Root");
		NextAnimPlay titleAnim = Add<NextAnimPlay>("titleAnim");
		titleAnim.nextAnim = "title_loop";
		// title_in plays before the first frame, so a clip queued later with PlayQueued waits
		// behind it rather than becoming the playing clip.
		titleAnim.gameObject.AddComponent<Animation>().Play("title_in");
		AnimPlay button = Add<AnimPlay>("startButton");
		button.obj = titleAnim.gameObject;
		button.animationName = "button_push";
	}

	static void Game()
	{
		GameObject camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		PlayerControl player = Add<PlayerControl>("bou00");
		player.gameObject.tag = "Player";
		// GameDirector.Start finds the player by the name bou00, so the player's object must keep
		// that name.
		player.gameDirectorObj = camera.AddComponent<GameDirector>();
		player.magnet = Obj("magnet", player.transform, false);
		player.bunsin = Objs("bunsin", 3, player.transform, false);
		player.road = new RoadControl[2];
		for (int n = 0; n < 2; n++)
		{
			RoadControl road = player.road[n] = Add<RoadControl>("road" + n);
			// Segments lie 100 units apart along z: road0 at 0, road1 at 100.
			road.transform.localPosition = new Vector3(0, 0, n * 100);
			road.door = Objs("door", 3, road.transform);
			road.panel = Objs("panel", 3, road.transform);
			road.item = Objs("item", 4, road.transform);
			road.effPickup = Obj("effPickup", road.transform);
			road.coin = Add<CoinMainRootControl>("coin", road.transform);
			// There are four layouts, one for each level from 0 to 3, because
			// KiraiRootControl.Reset activates only levelObj[level].
			road.coin.levelObj = Objs("coinLevel", 4, road.coin.transform);
			road.kiraiRoot = new[] { Add<KiraiRootControl>("kirai", road.transform) };
			road.kiraiRoot[0].levelObj = Objs("kiraiLevel", 4, road.kiraiRoot[0].transform);
		}
		Add<ShadowControl>("shadow").player = player.gameObject;
		Add<NikuControl>("niku");
	}

	static void Result()
	{
		ResultDirector director = Add<ResultDirector>("ResultDirector");
		director.recordObj = Add<UILabel>("record");
		director.bestObj = Add<UILabel>("best");
		director.recordCoinObj = Add<UILabel>("recordCoin");
		director.bestCoinObj = Add<UILabel>("bestCoin");
		director.rankingObj = Obj("ranking");
		// The box is a prefab: outside the scene until instantiated.
		director.gachaObj = (GameObject)Resources.Load("gacha");
		// These components are copied into each clone. The prefab itself is absent from
		// Engine.objects, so it never gets Awake, Start or Update.
		director.gachaObj.AddComponent<ShotPlayer>();
		director.gachaObj.AddComponent<Rigidbody>();
		director.backPictureObj = Objs("back", 3, null);
		director.ad = Add<CalneniaAdManager>("ad");
		director.web = Add<CalneniaWebView>("web");
		director.tweet = Add<CalneniaWebView>("tweet");
	}

	static void Shop()
	{
		Add<ShopDirector>("ShopDirector");
		UIMultiMenu menu = Add<UIMultiMenu>("menu");
		menu.menuObj = Objs("menu", 3, menu.transform);
		foreach (GameObject g in menu.menuObj) g.AddComponent<Animation>();
		menu.menuInAnimName = new[] { "menu00_in", "menu01_in", "menu02_in" };
		menu.menuOutAnimName = new[] { "menu00_out", "menu01_out", "menu02_out" };
		Add<Camera>("Main Camera").transform.localPosition = new Vector3(0, 0, -10);
		ObjectDrag drag = Add<ObjectDrag>("drag");
		drag.dragObj = Obj("list");
		// With xOn off, the list is expected to follow a drag only along y.
		drag.xOn = false;
	}
}

// Builds the game's scenes in code, as the engine would load them: each has just the objects,
// names, tags, layers, components and serialized values that the scripts look up. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each index is the level number Build receives: 0 builds the title, 1 the twenty-wave map and
	/// 2 the endless map.
	/// </summary>
	public static readonly string[] names = { "title", "map1", "mapEndless1" };

	static int UI { get { return LayerMask.NameToLayer("UI"); } }

	public static void Build(int level)
	{
		// Any level but 0 or 1 passes totalWave 0; SpawnManager stops only when waveNumber equals
		// totalWave, and waveNumber counts up from 1, so that map never ends.
		if (level == 0) Title();
		else Map(level == 1 ? 20 : 0);
	}

	/// <summary>
	/// Only MainPanel stays active; the map-select and help panels are built, wired to TitleGUI's
	/// handlers and then deactivated.
	/// </summary>
	static void Title()
	{
		new GameObject("AD").AddComponent<AD>();
		Sound();
		GameObject ui = UICamera();
		TitleGUI title = ui.AddComponent<TitleGUI>();
		GameObject main = title.titlePanel = Child("MainPanel", ui);
		Button(Child("MapSelectButton", main), title.MapSelectionClicked);
		Button(Child("HelpButton", main), title.HelpClicked);
		// These get ClickedSound without a UIButton, so no onClick list is wired here; a tap's
		// OnClick message goes straight to their components.
		Child("OptionButton", main, typeof(OptionButton), typeof(ClickedSound));
		Child("OfferWallButton", main, typeof(OfferWall), typeof(ClickedSound));

		GameObject select = title.mapSelectPanel = Child("MapSelectPanel", ui);
		MapSelect map = select.AddComponent<MapSelect>();
		GameObject sprite = Child("MapSprite", select, typeof(UISprite));
		sprite.GetComponent<UISprite>().spriteName = "map1";
		Child("ClearedLabel", sprite, typeof(UILabel)).GetComponent<UILabel>().text = "CLEARED";
		Child("DESCRIPTION", select, typeof(UILabel));
		Child("scoreLabel", select, typeof(UILabel));
		Child("waveScoreLabel", select, typeof(UILabel));
		Button(Child("NextButton", select), map.NextMap);
		Button(Child("PrevButton", select), map.PrevMap);
		UIToggle mode = Child("ModeToggle", select, typeof(UIToggle), typeof(ClickedSound)).GetComponent<UIToggle>();
		// Set before the handler is added, so this runs an empty onChange; UIToggle.Start assigns
		// the value again and so calls LoadMode(true) once with no tap, and each tap then flips it
		// and calls again.
		mode.value = true;
		EventDelegate.Add(mode.onChange, () => map.LoadMode(mode.value));
		Button(Child("PlayButton", select), title.MapSelectStartButtonClicked);
		Button(Child("MapBackButton", select), title.BackToTitleClicked);
		select.SetActive(false);

		GameObject help = title.helpPanel = Child("HelpPanel", ui);
		// Button returns the object, so the hidden okBUTTON gets the same start handler as
		// PlayButton before it is deactivated.
		Button(Child("okBUTTON", help), title.MapSelectStartButtonClicked).SetActive(false);
		Button(Child("BackBUTTON", help), title.BackToTitleClicked);
		help.SetActive(false);
	}

	static void Map(int totalWave)
	{
		Sound();
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		Camera main = cam.AddComponent<Camera>();
		main.orthographicSize = 13;
		// With the UI bit left out, NGUITools.FindCameraForLayer, which takes the first camera
		// whose mask holds the layer, does not pick this camera for UI objects.
		main.cullingMask = ~(1 << UI);
		cam.transform.position = new Vector3(0, 20, 0);
		// Centre -0.5 and height 1 put the ground's top at y 0, where the hero, enemies and spawn
		// points stand.
		Box("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60)).layer = LayerMask.NameToLayer("Ground");
		// Walls hold the arena; past them ItemDestroyZone puts away what flies off.
		for (int side = -1; side <= 1; side += 2)
		{
			Box("Wall", null, new Vector3(20 * side, 1, 0), new Vector3(1, 2, 40));
			Box("Wall", null, new Vector3(0, 1, 12.5f * side), new Vector3(40, 2, 1));
			// Each zone is 6 thick: at x ±24 it spans 21 to 27, at z ±16 it spans 13 to 19, just
			// past walls that end at x ±20.5 and z ±13.
			Box("ItemDestroyZone", typeof(ItemDestroyZone), new Vector3(24 * side, 0, 0), new Vector3(6, 20, 60)).collider.isTrigger = true;
			Box("ItemDestroyZone", typeof(ItemDestroyZone), new Vector3(0, 0, 16 * side), new Vector3(60, 20, 6)).collider.isTrigger = true;
		}

		// WeaponManager finds the hero by the Player tag, and Program prints any Player-tagged
		// object as the hero.
		GameObject hero = new GameObject("Player") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
		hero.AddComponent<Rigidbody>().drag = 2;
		BoxCollider body = hero.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(1, 2, 1);
		hero.AddComponent<Animator>();
		hero.AddComponent<CharactorSetup>();

		GameObject ui = UICamera();
		GameObject panel = Child("MainPanel", ui);
		GameObject score = Child("ScoreSystem", panel);
		Child("ScoreNumberLabel", score, typeof(UILabel));
		Child("StreakLabel", score, typeof(UILabel));
		Child("StreakGauge", Child("Container", score), typeof(UISlider));
		score.AddComponent<ScoreSystem>();
		// TweenScale's to stays at one, so played forward the label shrinks from three times its
		// size to normal over the default one second.
		Child("WaveInfo", panel, typeof(UILabel), typeof(TweenScale), typeof(WaveInfo)).GetComponent<TweenScale>().from = Vector3.one * 3;
		GameObject messages = Child("MessageSystem", panel);
		// ToArray runs the Select at once, so Message0 and Message1 exist before OptionButton is
		// added; each slides from x 500 to -500 in 2 seconds.
		Set(messages.AddComponent<MessageSystem>(), "label", Enumerable.Range(0, 2).Select(i =>
		{
			GameObject label = Child("Message" + i, messages, typeof(UILabel), typeof(TweenPosition));
			TweenPosition tween = label.GetComponent<TweenPosition>();
			tween.from.x = 500;
			tween.to.x = -500;
			tween.duration = 2;
			return label.GetComponent<UILabel>();
		}).ToArray());
		Child("OptionButton", panel, typeof(OptionButton), typeof(ClickedSound));
		Set(Child("HealthBar", panel, typeof(UISlider), typeof(UnitHUD)).GetComponent<UnitHUD>(), "target", hero.transform);
		Child("Splatter", panel, typeof(UISprite), typeof(TweenAlpha));

		// WeaponManager.Awake puts entry 0 in hand, and PickUp finds a weapon by these tags, so
		// they must match the drop tags below; the SMG's 0.1 interval allows ten shots a second.
		Set(new GameObject("WeaponManager").AddComponent<WeaponManager>(), "weapons", new[] {
			Weapon("Pistol", 10, 0.3f, 0, Jingle.Play.PISTOL),
			Weapon("SMG", 8, 0.1f, 2, Jingle.Play.SMG),
			Weapon("Shotgun", 30, 0.8f, 4, Jingle.Play.SHOTGUN),
			Weapon("Rifle", 20, 0.3f, 3, Jingle.Play.RIFLE) });

		GameObject enemy = Prefab("Enemy", typeof(Rigidbody), typeof(BoxCollider), typeof(SphereCollider), typeof(Animator), typeof(Renderer), typeof(EnemyAI));
		// WeaponManager's raycast hits only the Enemy layer, so this is what lets shots land.
		enemy.layer = LayerMask.NameToLayer("Enemy");
		enemy.rigidbody.drag = 5;
		enemy.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
		enemy.GetComponent<SphereCollider>().isTrigger = true;
		GameObject manager = new GameObject("EnemyManager");
		// emData is listed in EnemyType's order, the IDs SpawnManager hands EnemyOn: kinds is
		// min(wave/3+1, 4), so waves 1–2 spawn only NORMAL, 3–5 add GERO, 6–8 TACKLE and 9 on
		// POISON.
		Set(manager.AddComponent<EnemyManager>(), "enemyPrefab", enemy).emData = new[] {
			Enemy(EnemyType.NORMAL, 30, 3, 1, 10, 1.5f, 10),
			Enemy(EnemyType.GERO, 40, 2.5f, 2, 10, 4, 20),
			Enemy(EnemyType.TACKLE, 50, 2, 2, 20, 5, 30),
			Enemy(EnemyType.POISON, 30, 3, 1, 10, 1.5f, 20) };
		ItemDropSystem drop = manager.AddComponent<ItemDropSystem>();
		drop.itemPrefab = Item("HealItem");
		drop.weaponPrefab = Item("WeaponItem");
		drop.firstDropSMG = true;
		// The weapon tags here are the ones WeaponManager.PickUp looks up and passes to
		// DontDropItem.
		drop.data = new List<ItemDropSystem.ItemData> {
			new ItemDropSystem.ItemData { dropWave = 1, tag = "HealItem" },
			new ItemDropSystem.ItemData { dropWave = 3, tag = "SMG" },
			new ItemDropSystem.ItemData { dropWave = 6, tag = "Shotgun" },
			new ItemDropSystem.ItemData { dropWave = 9, tag = "Rifle" } };

		GameObject blaster = Prefab("Blaster", typeof(Rigidbody), typeof(SphereCollider), typeof(Blaster));
		blaster.GetComponent<SphereCollider>().radius = 0.3f;
		blaster.collider.enabled = false;
		// ObjPool keys its lists by prefab, so this blaster, entry 0 here and EffectManager's
		// blasterPrefab below, shares one list of copies.
		Set(new GameObject("ObjPool").AddComponent<ObjPool>(), "prefabs", new[] { blaster });

		GameObject effects = new GameObject("EffectManager");
		EffectManager effect = effects.AddComponent<EffectManager>();
		effect.slowEffect = Child("SlowEffect", effects, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		effect.slowEffect.duration = 3;
		GameObject hit = Prefab("HitEffect", typeof(ParticleSystem));
		// HitEffectOn deactivates each copy after the particle duration, so a hit copy goes back
		// to the pool 0.2 seconds after it plays.
		hit.GetComponent<ParticleSystem>().duration = 0.2f;
		GameObject poison = Prefab("PoisonArea", typeof(BoxCollider), typeof(Poison));
		poison.collider.isTrigger = true;
		// The poison area touches only the hero.
		poison.layer = LayerMask.NameToLayer("Poison");
		foreach (string layer in new[] { "Default", "Enemy", "Item", "Ground" })
			Physics.IgnoreLayerCollision(poison.layer, LayerMask.NameToLayer(layer));
		poison.collider.enabled = false;
		((BoxCollider)poison.collider).size = new Vector3(3, 1, 3);
		Set(effect, "hitPrefab", hit);
		Set(effect, "bloodPrefab", Prefab("Blood", typeof(Renderer)));
		Set(effect, "poisonPrefab", poison);
		Set(effect, "blasterPrefab", blaster);

		GameObject spawn = new GameObject("SpawnManager");
		SpawnManager spawnManager = spawn.AddComponent<SpawnManager>();
		Set(spawnManager, "totalWave", totalWave);
		// Three x by two z values give six points, (-16,0,-10) to (16,0,10), all inside the walls;
		// SpawnManager picks one at random for each spawn.
		Set(spawnManager, "spawnPoints", new[] { -16, 0, 16 }.SelectMany(x => new[] { -10, 10 }.Select(z =>
		{
			GameObject point = Child("SpawnPoint", spawn);
			point.transform.position = new Vector3(x, 0, z);
			return point.transform;
		})).ToArray());
		new GameObject("GameManager").AddComponent<GameManager>().spawnManager = spawnManager;
	}

	static void Sound()
	{
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		// Clips are named and ordered after the enums, so seClip[(int)Jingle.Play.PISTOL] is the
		// PISTOL clip that PlaySound plays.
		sound.seClip = Clips(Enum.GetNames(typeof(Jingle.Play)));
		sound.guiClip = Clips(Enum.GetNames(typeof(GUIsound)));
		// The loop index 0 is the only loop; PlayDeadVoice picks one of the two voices at random.
		sound.loopClip = Clips("POISON");
		sound.deadVoice = Clips("DEAD1", "DEAD2");
	}

	static AudioClip[] Clips(params string[] clips)
	{
		return clips.Select(n => new AudioClip { name = n }).ToArray();
	}

	static GameObject UICamera()
	{
		GameObject ui = new GameObject("Camera") { layer = UI };
		Camera camera = ui.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1;
		camera.cullingMask = 1 << UI;
		ui.AddComponent<UICamera>();
		return ui;
	}

	static GameObject Child(string name, GameObject parent, params Type[] components)
	{
		// Copies the parent's layer, so the whole UI tree stays on the UI layer.
		GameObject go = new GameObject(name) { layer = parent.layer };
		go.transform.parent = parent.transform;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static GameObject Button(GameObject go, EventDelegate.Callback onClick)
	{
		// EventDelegate.Add skips a callback already in the list; the object is returned so calls
		// can chain.
		EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
		go.AddComponent<ClickedSound>();
		return go;
	}

	static GameObject Box(string name, Type script, Vector3 position, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		if (script != null) go.AddComponent(script);
		return go;
	}

	/// <summary>An inactive object that the pools copy.</summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type type in components) go.AddComponent(type);
		go.SetActive(false);
		return go;
	}

	static GameObject Item(string tag)
	{
		GameObject item = Prefab(tag, typeof(Rigidbody), typeof(BoxCollider));
		item.tag = tag;
		// The Item layer is what Program prints as an item, with the tag as its kind.
		item.layer = LayerMask.NameToLayer("Item");
		((BoxCollider)item.collider).size = Vector3.one * 0.5f;
		item.collider.center = new Vector3(0, 0.25f, 0);
		return item;
	}

	static EnemyData Enemy(EnemyType type, float health, float speed, float deley, float damage, float distance, int point)
	{
		// Every kind shares these timings and bloodPos 2, which replaces EnemyData's default of 1;
		// material and animator are blank, named after the type.
		EnemyData data = new EnemyData { type = type, attackDistance = distance, point = point, atkColliderWait = 0.3f, bloodWait = 0.5f, bloodPos = 2 };
		data.material = new Material { name = type.ToString() };
		data.animController = new RuntimeAnimatorController { name = type.ToString() };
		data.atkColliderPos = new Vector3(0, 0.5f, 0.8f);
		data.param = new EnemyData.Parameter { healthMax = health, moveSpeed = speed, attackDeley = deley, attackDamage = damage };
		return data;
	}

	static WeaponManager.Weapon Weapon(string tag, float damage, float interval, float weight, Jingle.Play sound)
	{
		return new WeaponManager.Weapon { tag = tag, damage = damage, interval = interval, weight = weight, sound = sound };
	}

	/// <summary>Sets a serialized field, as the engine's loader does.</summary>
	static T Set<T>(T component, string field, object value)
	{
		// A field name that GetField does not find gives null, so SetValue then throws a
		// NullReferenceException.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
		return component;
	}
}

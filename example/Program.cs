// The start: does the part of the Unity host. It builds the scene as the Unity scene would hold
// it, runs the engine stand-in's frame loop and takes the player's taps from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Used both as a GameObject's layer and as a bit position in masks: 1 &lt;&lt; 8 is 256 and 1
	/// &lt;&lt; 9 is 512, so a mask holding both is 768.
	/// </summary>
	public const int groundLayer = 8;
	public const int playerLayer = 9;

	public static void Main()
	{
		// The scene must exist before the first Frame, which calls Start on each live behaviour;
		// gamePlayManager's Start reads health.sprites and the hud objects that are set here. The
		// menus and prefabs are inactive by then, so their Start waits until they are shown.
		buildScene();
		EngineLoop.Frame();
		Console.WriteLine("Taps: BUTTON | OBJECT METHOD [VALUE] | wait SECONDS | yes | no | show");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so "wait   2" is two words; a blank line has
			// none and is skipped without an echo.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			// A tap that throws is printed and the loop goes on: "wait" with no number throws on
			// words[1], and "wait x" throws on the parse.
			try
			{
				tap(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + e);
			}
		}
		// Prefs reach the file only here, once input ends, so money and the record carry into the
		// next launch.
		PlayerPrefs.Save();
	}

	//NOTE: each button's On Click, as the Unity scene holds it: the object it is sent to and the method
	static Dictionary<GameObject, (GameObject target, string method)> onClick;

	static void tap(string[] words)
	{
		// Only a one-word tap can name a button, and the keywords below are tested first, so a
		// word such as show is never taken as a button name.
		GameObject button = words.Length == 1 ? onClick.Keys.FirstOrDefault(b => b.name == words[0]) : null;
		// Parsed with the invariant culture, so "0.5" is half a second on any locale; Run turns it
		// into 25 frames of 0.02 s.
		if (words[0] == "wait")
			EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "yes" || words[0] == "no")
		{
			// answer gives false when no dialog waits, for example when yes is typed twice in a
			// row.
			if (!MobileNativeDialog.answer(words[0] == "yes" ? MNDialogResult.YES : MNDialogResult.NO))
				Console.WriteLine("No dialog is open.");
		}
		else if (words[0] == "show")
			show();
		//NOTE: as in Unity, a hidden button takes no tap
		else if (button != null && !button.activeInHierarchy)
			Console.WriteLine("No button " + words[0] + " is shown.");
		else if (button != null)
			send(onClick[button].target, onClick[button].method);
		else if (words.Length < 2)
			Console.WriteLine("Unknown tap: " + words[0]);
		else if (!GameObject.Find(words[0]))
			Console.WriteLine("No active object " + words[0]);
		else
			send(GameObject.Find(words[0]), words[1], words.Length > 2 ? words[2] : null);
	}

	//NOTE: a tap takes a frame, as in Unity, so what it opened has started before the next tap
	static void send(GameObject target, string method, object value = null)
	{
		// SendMessage logs an error when no behaviour on the target has the method, and the frame
		// below still runs.
		target.SendMessage(method, value);
		EngineLoop.Frame();
	}

	//NOTE: each active object with its position and the text or sprite it shows, children under their parent
	static void show(Transform parent = null, int depth = 0)
	{
		// Only active objects are listed, so the children of an inactive menu never appear, even
		// though they exist.
		List<GameObject> scene = EngineLoop.scene;
		// The first call, with parent null, lists the roots; each recursive call lists one level
		// deeper under go.
		foreach (GameObject go in scene.Where(o => o.transform.parent == parent))
		{
			TextMesh mesh = go.GetComponent<TextMesh>();
			SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
			// The first match wins: a Text's string, then an Image's sprite name, then a TextMesh
			// or SpriteRenderer only while its colour's alpha is above 0, so a faded one counts as
			// showing nothing. An empty Text gives "", not null, so it still prints a colon.
			string shown = go.GetComponent<Text>()?.text ?? go.GetComponent<Image>()?.sprite?.name
				?? (mesh != null && mesh.color.a > 0 ? mesh.text : null) ?? (renderer != null && renderer.material.color.a > 0 ? renderer.sprite?.name : null);
			// Two spaces of indent per depth; newlines in a text become spaces, so each object
			// stays on one line.
			Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + go.transform.position + (shown == null ? "" : ": " + shown.Replace("\n", " ")));
			show(go.transform, depth + 1);
		}
	}

	//MARK: the scene

	static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The position is set before parenting, and SetParent keeps the world position, so x and y
		// are world coordinates, not offsets from the parent: a child placed at its parent's spot
		// gets a local position of (0, 0).
		go.transform.position = new Vector3(x, y);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	static Text text(string name, GameObject parent, float x, float y)
	{
		Text text = make(name, parent, x, y).AddComponent<Text>();
		// Starts empty rather than null, so the hud and show read a string before any script fills
		// it.
		text.text = "";
		return text;
	}

	static Image image(string name, GameObject parent, float x, float y, string sprite)
	{
		Image image = make(name, parent, x, y).AddComponent<Image>();
		// show prints this sprite name, and that name is how the shown picture is told apart.
		image.sprite = new Sprite { name = sprite };
		return image;
	}

	static Collider2D box(GameObject go, float width, float height, bool isTrigger = false)
	{
		Collider2D box = go.AddComponent<Collider2D>();
		// The box is centred on the object's position: the ground's width of 720 and height of 100
		// at y -500 span x -360..360 and y -550..-450.
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
		return box;
	}

	static coinBehaviour coin(string name, float x, float y)
	{
		// The coin and its amount text share one parent, placed at the coin's own spot.
		GameObject parent = make(name + "Parent", null, x, y);
		coinBehaviour coin = make(name, parent, x, y).AddComponent<coinBehaviour>();
		coin.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "coin" };
		// 256 | 512 = 768, the ground and player layers.
		coin.target = (1 << groundLayer) | (1 << playerLayer);
		coin.amount = 10;
		coin.amountText = make(name + "Amount", parent, x, y + 30).AddComponent<TextMesh>();
		coin.amountText.text = "+10";
		return coin;
	}

	//NOTE: blank placeholder sprites and sounds, plain inspector values
	public static void buildScene()
	{
		// The tag lets Camera.main find this camera.
		make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		List<Color> colors = new List<Color> { new Color(1, 0.8f, 0), new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.6f, 1), new Color(1, 0.9f, 0.2f) };

		GameObject ground = make("ground", null, 0, -500);
		ground.layer = groundLayer;
		box(ground, 720, 100);

		// The 40 by 80 box spans x -20..20 and y -450..-370, so its bottom edge meets the ground's
		// top at -450.
		GameObject player = make("Player", null, 0, -410);
		player.tag = "Player";
		player.layer = playerLayer;
		box(player, 40, 80);
		character hero = player.AddComponent<character>();
		hero.avatar = new Sprite { name = "hero0" };

		//NOTE: the fire burns at the hero's feet
		GameObject fire = make("fire", null, 20, -440);
		// The trigger spans x 0..40 and y -460..-420, so it overlaps the player's box where x is
		// 0..20, and the first frame already counts them as touching.
		box(fire, 40, 40, true);
		fire.AddComponent<fireBehaviour>().damage = 1;

		GameObject prefabs = make("prefabs");
		Image particle = image("particle", prefabs, 0, 0, "particle");
		particle.gameObject.AddComponent<particleBehaviour>();
		GameObject heroes = make("heroes", prefabs);
		// Turned off after its children are built, so the particle and the heroes stay inactive:
		// Find and show skip them, and their behaviours never start. Clones of the particle are
		// made as roots and so are active.
		prefabs.SetActive(false);

		//NOTE: game manager with its hud
		gamePlayManager gpm = make("gpm").AddComponent<gamePlayManager>();
		gpm.gameObject.tag = "gpm";
		gpm.money = text("money", gpm.gameObject, -300, 600).gameObject;
		gpm.kills = text("kills", gpm.gameObject, 300, 600).gameObject;
		gpm.health = new health { canvas = image("hearts", gpm.gameObject, 0, 600, "hearts0").gameObject };
		// Four sprites, hearts0 to hearts3; startRun sets health to Length - 1, which is 3, so a
		// run starts on hearts3.
		gpm.health.sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "hearts" + i }).ToArray();
		gpm.popUp = text("popup", gpm.gameObject, 0, 300);
		// Slot 0 is the player's own character; slots 1 to 9 sit under the inactive heroes object.
		gpm.characters = new character[10];
		gpm.characters[0] = hero;
		for (int i = 1; i < 10; i++)
		{
			gpm.characters[i] = make("hero" + i, heroes).AddComponent<character>();
			gpm.characters[i].avatar = new Sprite { name = "hero" + i };
		}

		//NOTE: game over's menu
		gameoverManager gom = make("gameover").AddComponent<gameoverManager>();
		gom.gameObject.tag = "gom";
		gom.giftCoins = new[] { 50, 100, 150 };
		gom.videoCoins = new[] { 50 };
		gom.giftIntervalHours = 3;
		gom.prizeCoins = new[] { 100, 200, 400 };
		gom.currentScoreText = text("currentScore", gom.gameObject, 0, 200);
		gom.bestScoreText = text("bestScore", gom.gameObject, 0, 150);
		gom.moneyText = text("moneyText", gom.gameObject, 0, 100);
		gom.timeText = text("time", gom.gameObject, 0, -100);
		gom.flash = image("flash", gom.gameObject, 0, 0, "flash").gameObject;
		gom.colors = colors;
		gom.particle = particle;
		gom.giftButton = image("giftButton", gom.gameObject, 0, -50, "gift").gameObject;
		// The gift, video and prize buttons share one spot at (0, -50), so which of them is active
		// decides what the player can tap there.
		gom.videoButton = image("videoButton", gom.gameObject, 0, -50, "video").gameObject;
		gom.prizeButton = image("prizeButton", gom.gameObject, 0, -50, "prize").gameObject;
		string[] links = { "rateUs", "achievements", "leaderboards", "share", "menu" };
		// Five link buttons 120 apart, at x -240, -120, 0, 120 and 240.
		GameObject[] linkButtons = links.Select((n, i) => image(n + "Button", gom.gameObject, -240 + 120 * i, -250, n).gameObject).ToArray();
		gpm.gameoverMenu = gom.gameObject;
		// Hidden after wiring; gamePlayManager's gameOver activates it when health reaches 0.
		gom.gameObject.SetActive(false);

		//NOTE: prize's menu
		prizeManager prize = make("prize").AddComponent<prizeManager>();
		prize.prizeMachine = image("prizeMachine", prize.gameObject, 0, 0, "machine").gameObject;
		prize.winaprizeText = text("winaprizeText", prize.gameObject, 0, 400).gameObject;
		prize.gift = image("gift", prize.gameObject, 0, 0, "gift").gameObject;
		prize.smallGift = image("smallGift", prize.gameObject, 0, -100, "smallGift").gameObject;
		prize.avatar = image("avatar", prize.gameObject, 0, 0, "avatar").gameObject;
		prize.playButton = image("playButton", prize.gameObject, 0, -300, "play").gameObject;
		prize.exchangeText = text("exchangeText", prize.gameObject, 0, -200).gameObject;
		prize.exchangeButton = image("exchangeButton", prize.gameObject, 0, -300, "exchange").gameObject;
		prize.exchangePlay = image("exchangePlay", prize.gameObject, 0, -400, "play").gameObject;
		prize.flash = image("prizeFlash", prize.gameObject, 0, 0, "flash").gameObject;
		prize.sounds = new[] { "avatar", "spin", "shake", "gift" }.Select(n => new AudioClip { name = n }).ToArray();
		prize.colors = colors;
		prize.particle = particle;
		gpm.prizeMenu = prize.gameObject;
		// Hidden until gamePlayManager.openPrizeMenu shows it and hides the game-over menu.
		prize.gameObject.SetActive(false);

		//NOTE: the player's buttons
		onClick = new Dictionary<GameObject, (GameObject target, string method)>
		{
			// tap finds a key by its object's name, so each button here needs a name that no other
			// key has; playButton and exchangePlay differ in name but send the same method.
			[gom.giftButton] = (gom.gameObject, "openGift"),
			[gom.videoButton] = (gom.gameObject, "openVideo"),
			[gom.prizeButton] = (gom.gameObject, "openPrize"),
			[linkButtons[0]] = (gom.gameObject, "gotoRateUs"),
			[linkButtons[1]] = (gom.gameObject, "gotoAchievements"),
			[linkButtons[2]] = (gom.gameObject, "gotoLeaderboards"),
			[linkButtons[3]] = (gom.gameObject, "gotoShare"),
			[linkButtons[4]] = (gom.gameObject, "backToMenu"),
			[prize.prizeMachine] = (prize.gameObject, "randomGift"),
			[prize.gift] = (prize.gameObject, "getGift"),
			[prize.playButton] = (prize.gameObject, "onPlayClick"),
			[prize.exchangePlay] = (prize.gameObject, "onPlayClick"),
			[prize.exchangeButton] = (prize.gameObject, "onExchangeClick"),
		};

		//NOTE: level with the heart that the barman hands out
		levelDesigner lvl = make("lvl").AddComponent<levelDesigner>();
		lvl.gameObject.tag = "lvl";
		lvl.heart = make("heart", lvl.gameObject).AddComponent<heartBehaviour>();
		lvl.heart.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "heart" };
		// 512, the player layer only.
		lvl.heart.target = 1 << playerLayer;
		// Inactive until levelDesigner.addHeart places and shows it.
		lvl.heart.gameObject.SetActive(false);

		//NOTE: the barman starts beside the hero, so the hero picks up a heart he hands before he first walks
		GameObject barman = make("barman", null, 30, -410);
		barman.AddComponent<Animator>();
		barman.AddComponent<barmanBehaviour>();

		//NOTE: one coin over the ground, one in the air
		coin("coin", -100, -380);
		coin("skyCoin", -200, 0);
	}
}

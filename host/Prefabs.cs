// The host's prefabs: what the scripts instantiate, built in code as assets and registered under the paths the data names.
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds each prefab once in code; scripts reach six of them through the static fields below and
/// the rest only through the Resources paths they are registered under.
/// </summary>
static class Prefabs
{
	public static GameObject Platform, Apple, PageDot, Badge, AppleEffect, DateEffect;
	public static GameObject BubblePickup, MagnetPickup, MultiplierPickup, DatePickup;

	public static void BuildAll()
	{
		// Stays raised for every maker call below and is lowered only after the last registration,
		// so every object built here is made with it set.
		EngineLoop.CreatingAssets = true;
		Platform = MakePlatform();
		Apple = MakeApple();
		// A null parent makes the sprite a root object; only its GameObject is kept.
		PageDot = Sprite(null, "PageDot", Art.Menu, "menu_indicator_off").gameObject;
		Badge = MakeBadge();
		AppleEffect = NewAnimator(null, "AppleEffect").gameObject;
		DateEffect = NewAnimator(null, "DateEffect").gameObject;
		// Only Skittle gets a nonzero moveSpeed, (-150, -400, 0), and only Normal is built with
		// flysWhenDies set.
		Register("Prefabs/Minions/Normal", MakeMinion("NormalMinion", EnemyType.Minion_Normal, Vector3.zero, true));
		Register("Prefabs/Minions/Skittle", MakeMinion("SkittleMinion", EnemyType.Minion_Skittle, new Vector3(-150, -400, 0), false));
		Register("Prefabs/Minions/Bouncing", MakeMinion("BouncingMinion", EnemyType.Minion_Bouncing, Vector3.zero, false));
		Register("Prefabs/Minions/Spider", MakeMinion("SpiderMinion", EnemyType.Minion_Spider, Vector3.zero, false));
		// The argument is both the object name and the tag, so DatePickup is tagged
		// MegaDatePickup.
		BubblePickup = MakePickup("BubblePickup");
		MagnetPickup = MakePickup("MagnetPickup");
		MultiplierPickup = MakePickup("MultiplierPickup");
		DatePickup = MakePickup("MegaDatePickup");
		// Each level gets its own copy of every background prefab under Prefabs/<level>/<layer>;
		// the results of Art.Gui and Art.Blocks are not used.
		foreach (string level in new[] { "Candyland", "Desert", "Space" })
		{
			Art.Gui(level);
			Art.Blocks(level);
			// The piece count goes to Art.Layer: Desert's back mountains use 7 pieces, the other
			// levels' use 2.
			int mountains = level == "Desert" ? 7 : 2;
			Register("Prefabs/" + level + "/BackMountains", Background(level, "BackMountains", mountains));
			Register("Prefabs/" + level + "/FrontMountains", Background(level, "FrontMountains", 2));
			Register("Prefabs/" + level + "/Hills", Background(level, "Hills", 5));
			Register("Prefabs/" + level + "/Clouds", Background(level, "Clouds", 3));
			// Sun and sky come from the shared menu art, so all three levels register the same
			// sprites under different paths.
			Register("Prefabs/" + level + "/Sun", Sprite(null, "Sun", Art.Menu, "sun").gameObject);
			tk2dTiledSprite sky = NewObject("TiledSky", null).AddComponent<tk2dTiledSprite>();
			sky.SetSprite(Art.Menu, "sky");
			sky.dimensions = new Vector2(10, 32);
			Register("Prefabs/" + level + "/TiledSky", sky.gameObject);
		}
		foreach (string character in new[] { "Mellero", "Obaid", "Shamma" })
			Register("Prefabs/Characters/" + character, MakeCharacterSprite(character));
		EngineLoop.CreatingAssets = false;
	}

	static GameObject Register(string path, GameObject prefab)
	{
		Resources.Register(path, prefab);
		return prefab;
	}

	// Root at the bottom-left corner; tiles under FrontSpriteHolder; colliders are unit boxes sized by their scale.
	public static GameObject MakePlatform()
	{
		GameObject root = NewObject("Platform", null);
		Platform platform = root.AddComponent<Platform>();
		Transform holder = NewObject("FrontSpriteHolder", root.transform).transform;
		// Every platform starts with Candyland's middle block, whatever the level.
		platform.frontSpriteObject = Sprite(holder, "FrontSprite", Art.Blocks("Candyland"), "middleblock_1").gameObject;
		// Only NormalCube is built with Box's last flag off, like the minion's solid box; the
		// other three boxes, told apart by their tags, are built like the minion's Trigger child.
		platform.normalCubeCollider = Box(NewObject("NormalCube", root.transform), Vector3.zero, Vector3.one, false);
		platform.aboveCubeCollider = Box(NewObject("AboveCube", root.transform), Vector3.zero, Vector3.one, true);
		platform.aboveCubeCollider.gameObject.tag = "AbovePlatform";
		platform.inCubeCollider = Box(NewObject("InCube", root.transform), Vector3.zero, Vector3.one, true);
		platform.inCubeCollider.gameObject.tag = "InPlatform";
		platform.lakeTriggerCollider = Box(NewObject("LakeTrigger", root.transform), Vector3.zero, Vector3.one, true);
		platform.lakeTriggerCollider.gameObject.tag = "Lake";
		platform.objectHolder = NewObject("ObjectHolder", root.transform).transform;
		return root;
	}

	// The fruit script sits on a child; the parent carries position and scale.
	static GameObject MakeApple()
	{
		GameObject root = NewObject("Apple", null);
		GameObject child = NewObject("Fruit", root.transform);
		// The tag goes on the child, which holds the collider and the script, not on the root.
		child.tag = "Apple";
		ApplePickup apple = child.AddComponent<ApplePickup>();
		apple.sprite = child.AddComponent<tk2dSprite>();
		apple.sprite.SetSprite(Art.Fruit, "fruit_0");
		Box(child, Vector3.zero, new Vector3(80, 80, 50), true);
		return root;
	}

	static GameObject MakePickup(string tag)
	{
		// All four pickups share the menu's button_bg sprite and the same box; only name and tag
		// differ.
		tk2dSprite pickup = Sprite(null, tag, Art.Menu, "button_bg");
		pickup.gameObject.tag = tag;
		Box(pickup.gameObject, Vector3.zero, new Vector3(120, 120, 50), true);
		return pickup.gameObject;
	}

	// Minions stand on their feet: the box rises from the transform. The trigger child passes player contact on.
	static GameObject MakeMinion(string name, EnemyType type, Vector3 moveSpeed, bool flies)
	{
		GameObject root = NewObject(name, null);
		root.tag = "Enemy";
		root.layer = LayerMask.NameToLayer("Enemy");
		Controller(root, 120, 50);
		// Centred 60 up with height 120, the box spans y 0 to 120 above the feet; the Trigger
		// child repeats it exactly.
		Box(root, new Vector3(0, 60, 0), new Vector3(100, 120, 50), false);
		root.AddComponent<Animator>();
		root.AddComponent<Rigidbody>();
		Enemy enemy = root.AddComponent<Enemy>();
		enemy.myType = type;
		enemy.moveSpeed = moveSpeed;
		enemy.flysWhenDies = flies;
		enemy.activateSoundName = "Candyland Minion_Obstacle Activate";
		GameObject trigger = NewObject("Trigger", root.transform);
		Box(trigger, new Vector3(0, 60, 0), new Vector3(100, 120, 50), true);
		// SpiderTrigger goes on every minion's trigger child, not only on the spider's.
		trigger.AddComponent<SpiderTrigger>();
		return root;
	}

	static GameObject Background(string level, string layer, int count)
	{
		// Uses piece 0 of the layer: Background("Desert", "Hills", 5) makes a sprite named Hills
		// showing hills_0 from a five-piece Art.Layer set.
		return Sprite(null, layer, Art.Layer(level, layer, count), layer.ToLower() + "_0").gameObject;
	}

	static GameObject MakeCharacterSprite(string character)
	{
		GameObject root = NewObject(character + "Sprite", null);
		root.AddComponent<Animator>();
		// Names follow the character: Mellero gives an object MelleroSprite whose sprite is named
		// mellero, 200 by 200.
		root.AddComponent<SpriteRenderer>().sprite = new Sprite(character.ToLower(), new Vector2(200, 200));
		root.AddComponent<Blinker>();
		return root;
	}

	static GameObject MakeBadge()
	{
		GameObject root = NewObject("AchievementBadge", null);
		AchievementBadge badge = root.AddComponent<AchievementBadge>();
		tk2dUIItem view = root.AddComponent<tk2dUIItem>();
		// Clicks are sent to the badge's own object as View_Btn, so a script on that object must
		// have that method.
		view.sendMessageTarget = root;
		view.SendMessageOnClickMethodName = "View_Btn";
		badge.onUpSprite = Sprite(root.transform, "Up", Art.Badges, "distance_blank");
		badge.onDownSprite = Sprite(root.transform, "Down", Art.Badges, "distance_blank");
		badge.titleText = Label(root.transform, "Title", null, 0, -150);
		badge.onIconText = Label(root.transform, "IconText");
		badge.onIconTextOutline = badge.onIconText.gameObject.AddComponent<Outline>();
		return root;
	}
}

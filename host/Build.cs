// The host's part of Unity's editor work: small helpers that build scene objects and placeholder art in code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
	/// <summary>
	/// Creates the object and hangs it under parent when one is given; otherwise it stays at the
	/// scene root. The position is set after the parent, so x, y and z are local to the parent.
	/// Setting the position first would not work, because assigning the parent afterwards keeps the
	/// world position instead.
	/// </summary>
	public static GameObject NewObject(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject gameObject = new GameObject(name);
		if (parent != null)
			gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	/// <summary>
	/// Every sprite sits at local z 0. The sprite name is looked up in the given collection, so it
	/// has to be one of the names that collection was built with.
	/// </summary>
	public static tk2dSprite Sprite(Transform parent, string name, tk2dSpriteCollectionData collection, string sprite, float x = 0, float y = 0)
	{
		tk2dSprite result = NewObject(name, parent, x, y).AddComponent<tk2dSprite>();
		result.SetSprite(collection, sprite);
		return result;
	}

	// A level-skinned GUI sprite: GUISkinSpriteChanger swaps it to the level's sprite of the same name.
	public static tk2dSprite SkinSprite(Transform parent, string name, string sprite, float x = 0, float y = 0)
	{
		// Every skin sprite starts out in the same level's GUI collection, so the sprite name
		// should be one of Art.GuiSprites. The tag is what marks the object for the changer.
		tk2dSprite result = Sprite(parent, name, Art.Gui("Candyland"), sprite, x, y);
		result.gameObject.tag = "GUISkinSprite";
		return result;
	}

	// A UI text; a key gives it a StaticTranslator, so it is translated when its scene loads.
	public static Text Label(Transform parent, string name, string key = null, float x = 0, float y = 0, TextAnchor anchor = TextAnchor.MiddleCenter)
	{
		// Every label gets font size 40. Its text starts empty and stays empty until the
		// StaticTranslator, or the script the label is handed to, writes it.
		GameObject gameObject = NewObject(name, parent, x, y);
		Text text = gameObject.AddComponent<Text>();
		text.fontSize = 40;
		text.alignment = anchor;
		text.text = "";
		if (key != null)
			gameObject.AddComponent<StaticTranslator>().localisationKey = key;
		return text;
	}

	// Labels that change sides in right-to-left languages.
	public static Text SideLabel(Transform parent, string name, string key = null, float x = 0, float y = 0)
	{
		// The label starts left-anchored, and swapAlignment lets ArabicAlignment flip it.
		Text text = Label(parent, name, key, x, y, TextAnchor.MiddleLeft);
		text.gameObject.AddComponent<ArabicAlignment>().swapAlignment = true;
		return text;
	}

	// A tk2d button: child 0 is its background sprite, then an optional label.
	public static tk2dUIItem Button(Transform parent, string name, string method, GameObject target, float x = 0, float y = 0, string labelKey = null)
	{
		GameObject gameObject = NewObject(name, parent, x, y);
		tk2dUIItem item = gameObject.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		// The background is added before any label. The item itself has no sprite, so
		// GetComponentInChildren<tk2dSprite> on it finds this background first. The continue
		// screen and the main menu's nav buttons rely on that.
		Sprite(gameObject.transform, "Background", Art.Menu, "button_bg");
		if (labelKey != null)
			Label(gameObject.transform, "Label", labelKey);
		return item;
	}

	public static tk2dUIToggleButton Toggle(Transform parent, string name, string method, GameObject target, float x = 0, float y = 0)
	{
		GameObject gameObject = NewObject(name, parent, x, y);
		tk2dUIToggleButton toggle = gameObject.AddComponent<tk2dUIToggleButton>();
		toggle.sendMessageTarget = target;
		toggle.SendMessageOnToggleMethodName = method;
		Sprite(gameObject.transform, "Background", Art.Menu, "toggle_bg");
		return toggle;
	}

	public static Animator NewAnimator(Transform parent, string name, float x = 0, float y = 0)
	{
		return NewObject(name, parent, x, y).AddComponent<Animator>();
	}

	public static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size, bool trigger)
	{
		// Center and size are in the object's local space, so its scale multiplies them. GameScene
		// relies on this by putting a unit box on a scaled object.
		BoxCollider box = gameObject.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A character controller whose box stands on the transform: its feet are at the transform's y.
	public static CharacterController Controller(GameObject gameObject, float height, float radius)
	{
		CharacterController controller = gameObject.AddComponent<CharacterController>();
		// Putting the center at half the height puts the capsule's bottom at local y 0. For
		// example, height 200 gives center 100 and a body from 0 to 200.
		controller.center = new Vector3(0, height / 2, 0);
		controller.height = height;
		controller.radius = radius;
		return controller;
	}

	public static Camera Camera(string name, Transform parent, float size)
	{
		// The camera is placed at local z -10, in front of objects at z 0. Size is the
		// orthographic half-height, so 540 covers 1080 units from top to bottom.
		Camera camera = NewObject(name, parent, 0, 0, -10).AddComponent<Camera>();
		camera.orthographicSize = size;
		return camera;
	}
}

// Placeholder art: sprite collections of named, sized blank sprites, registered where the data names them.
static class Art
{
	/// <summary>
	/// Cache of built collections, keyed by resource path and shared by all callers until Clear.
	/// </summary>
	static readonly Dictionary<string, tk2dSpriteCollectionData> collections = new Dictionary<string, tk2dSpriteCollectionData>();

	/// <summary>
	/// The first call for a path builds one definition per name, all the same size, caches the
	/// collection and registers it with Resources under that path. Later calls for the same path
	/// return the cached collection and ignore their size and names. An empty name list gives a
	/// collection with no definitions.
	/// </summary>
	public static tk2dSpriteCollectionData Get(string path, Vector2 size, params string[] names)
	{
		tk2dSpriteCollectionData collection;
		if (collections.TryGetValue(path, out collection) && collection != null)
			return collection;
		tk2dSpriteDefinition[] definitions = new tk2dSpriteDefinition[names.Length];
		for (int i = 0; i < names.Length; i++)
			definitions[i] = new tk2dSpriteDefinition(names[i], size);
		collection = new tk2dSpriteCollectionData(path, definitions);
		collections[path] = collection;
		Resources.Register(path, collection);
		return collection;
	}

	public static void Clear()
	{
		// Only the cache is emptied; anything registered with Resources stays. The next Get for a
		// path builds and registers a fresh collection.
		collections.Clear();
	}

	/// <summary>
	/// Builds count names from the prefix plus a number starting at from. For example, ("fruit_",
	/// 8) gives fruit_0 to fruit_7, and ("middleblock_", 3, 1) gives middleblock_1 to
	/// middleblock_3. The parentheses make the addition happen before concatenation; without them
	/// the second case would give "middleblock_01".
	/// </summary>
	static string[] Numbered(string prefix, int count, int from = 0)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
			names[i] = prefix + (i + from);
		return names;
	}

	/// <summary>
	/// One name list is shared by every level's GUI collection, so every level skin offers the same
	/// sprite names.
	/// </summary>
	public static readonly string[] GuiSprites = {
		"blank_board", "distance_board", "options_board", "results_board", "achievements_board",
		"button_bg", "pause_button", "power_bar", "fruit_icon", "date_icon", "distance_icon", "score_icon", "x2_icon"
	};

	public static tk2dSpriteCollectionData Gui(string level)
	{
		return Get("SpriteCollections/" + level + "/GUI", new Vector2(400, 300), GuiSprites);
	}

	public static tk2dSpriteCollectionData Blocks(string level)
	{
		// Six fixed names, plus middleblock_1 to middleblock_3 and skyblock-1 to skyblock-2, give
		// eleven 200 by 200 sprites per level.
		List<string> names = new List<string> { "jelly_lake", "hole_left", "hole_right", "hole_middle", "skyblock-left", "skyblock-right" };
		names.AddRange(Numbered("middleblock_", 3, 1));
		names.AddRange(Numbered("skyblock-", 2, 1));
		return Get("SpriteCollections/" + level + "/Blocks", new Vector2(200, 200), names.ToArray());
	}

	public static tk2dSpriteCollectionData Layer(string level, string layer, int count)
	{
		// The sprite prefix is the lowercased layer name. For example, layer "Hills" with count 3
		// gives hills_0 to hills_2 under SpriteCollections/<level>/Hills.
		return Get("SpriteCollections/" + level + "/" + layer, new Vector2(2, 1), Numbered(layer.ToLower() + "_", count));
	}

	public static tk2dSpriteCollectionData Menu
	{
		get
		{
			// The name array is rebuilt on every read, but only the first read builds the
			// collection.
			return Get("SpriteCollections/Menu", new Vector2(300, 120),
				"button_bg", "toggle_bg", "menu_indicator_on", "menu_indicator_off", "RUN LOGO small", "RUN LOGO small_ar",
				"menu_back_button", "menu_back_button_ar", "menu_next_button", "menu_next_button_ar", "logo_icon",
				"level_candyland", "level_desert", "level_space", "character_mellero", "character_obaid", "character_shamma",
				"intro_3", "intro_2", "intro_1", "intro_go", "intro_go_ar", "tap_icon", "powerup-count-1", "powerup-count-2",
				"powerup-count-3", "powerup-count-4", "powerup-count-5", "powerup-count-6", "powerup-count-7", "powerup-count-8",
				"loading_logo", "loading_logo_ar", "marker", "sun", "sky");
		}
	}

	public static tk2dSpriteCollectionData Fruit
	{
		get { return Get("SpriteCollections/Fruit", new Vector2(80, 80), Numbered("fruit_", 8)); }
	}

	public static tk2dSpriteCollectionData Badges
	{
		get
		{
			return Get("SpriteCollections/Achievements", new Vector2(240, 240),
				"distance_blank", "minion death Separate_25-2-2014", "minion death x2 Separate_25-2-2014",
				"minion death x3 Separate_25-2-2014", "apple Separate_25-2-2014", "time_blank",
				"normal minion Separate_25-2-2014", "spider minion Separate_25-2-2014", "jumpin minion Separate_25-2-2014",
				"skittles minion Separate_25-2-2014", "x2_25-2-2014");
		}
	}
}

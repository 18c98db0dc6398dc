/*
 * Creates by code the objects each scene needs and the prefabs that Resources hands out.
 * RegisterPrefabs runs once and registers the block, the ten floor tiles and the weather objects
 * under their paths. Driver installs Build as the engine's scene builder, and it makes a scene's
 * objects by scene number. Names bind everything together: Driver looks objects up with
 * GameObject.Find, and Button records in mClicks the receiver and method that a click sends after
 * OnClick, so renaming an object changes which commands reach it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds what the engine would load from its scene and prefab files (shared/scenes.md): only the
/// objects that the scripts look up, are handed or send to, and the messages their buttons send.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Indexed by scene number with entry 0 empty; Build makes objects only for scenes 2 to 6, so
	/// the other scenes load with nothing in them.
	/// </summary>
	public static readonly string[] mNames = { "", "welcome", "stage select", "level select", "game", "help", "tile showcase", "about", "store" };
	/// <summary>
	/// Each name becomes a tile registered as prefabs/&lt;name&gt;; only destination gets a
	/// different object name, Destination.
	/// </summary>
	public static readonly string[] mFloorPrefabs = { "floor", "destination", "wood", "wood_crack", "ice", "ice_crack", "trigger", "xtrigger", "transport", "movefloor" };

	/// <summary>What a click on an object sends, besides its own OnClick: object name to (receiver, method).</summary>
	public static Dictionary<string, (string, string)> mClicks = new Dictionary<string, (string, string)>();

	public static void RegisterPrefabs()
	{
		GameObject blox = Make("blox", null);
		blox.tag = "Player";
		blox.AddComponent<BoxCollider>();
		blox.AddComponent<Renderer>();
		// The block's own AudioSource is handed to CubeBehaviour as its rotate sound.
		blox.AddComponent<CubeBehaviour>().mRotateSound = blox.AddComponent<AudioSource>();
		Make("Blox_CameraTarget", blox);
		Resources.Register("prefabs/blox", blox);
		foreach (string name in mFloorPrefabs)
		{
			GameObject tile = Make(name == "destination" ? "Destination" : name, null);
			tile.tag = "Floor";
			tile.AddComponent<Renderer>();
			// Reaches the underside of a block resting on it and stops short of the next tile.
			tile.AddComponent<BoxCollider>().size = new Vector3(0.9f, 1f, 0.9f);
			Resources.Register("prefabs/" + name, tile);
		}
		// Each object is named after the last part of its path, so "Snow/Blizzard" gives Blizzard.
		foreach (string path in new[] { "Rain/Prefabs/Rain", "Snow/FastSnow", "Snow/FluffySnow", "Snow/Blizzard" })
			Resources.Register(path, Make(path.Substring(path.LastIndexOf('/') + 1), null));
	}

	public static void Build(int pScene)
	{
		// The click table is cleared on every build, so buttons of the previous scene answer no
		// more clicks.
		mClicks.Clear();
		// Scene 0 prints an empty name, and a number past the table prints "?".
		Console.WriteLine("== scene " + pScene + ": " + (pScene < mNames.Length ? mNames[pScene] : "?"));
		switch (pScene)
		{
			case 2: Make("StageManager", null).AddComponent<StageManager>(); break;
			case 3: BuildLevelSelect(); break;
			case 4: BuildGame(); break;
			case 5: BuildHelp(); break;
			case 6: BuildShowcase(); break;
		}
	}

	private static GameObject Make(string pName, GameObject pParent)
	{
		GameObject go = new GameObject(pName);
		if (pParent != null) go.transform.parent = pParent.transform;
		return go;
	}

	private static GameObject Label(string pName, GameObject pParent, string pText)
	{
		GameObject go = Make(pName, pParent);
		go.AddComponent<UILabel>().text = pText;
		return go;
	}

	private static GameObject Button(string pName, GameObject pParent, string pReceiver, string pMethod)
	{
		// Keyed by name, so a later button with the same name replaces the earlier one's message.
		mClicks[pName] = (pReceiver, pMethod);
		return Make(pName, pParent);
	}

	private static void BuildGame()
	{
		GameObject cam = Make("MainCamera", null);
		cam.AddComponent<Camera>();
		cam.AddComponent<SmoothFollow>();
		cam.AddComponent<GameManager>().mBloxObj = (GameObject)Resources.Load("prefabs/blox");
		Make("bg_Texture", null).AddComponent<UITexture>();
		// Built where the sliders rest when closed; the tests read the horizontal one at x 100.
		Slider("Slider - Horizontal", new Vector3(100f, 20f, 0f), cam, "OnHorizontalSliderChange");
		Slider("Slider - Vertical", new Vector3(-20f, -400f, 0f), cam, "OnVerticalSliderChange");
		Label("StepLabel", null, "Steps 0");
		GameObject note = Label("noteLabel", null, "");
		note.AddComponent<UILocalize>();
		note.AddComponent<GameNoteLabel>();
		// Starts at scale zero, which Show prints as scale 0 until something sets it.
		note.transform.localScale = Vector3.zero;
		Button("Button - Setting", null, "MainCamera", "OnSettingButton");
		GameObject mute = Make("Button - Mute", null);
		mute.AddComponent<MuteButton>();
		Make("Mute Icon", mute).AddComponent<UITexture>();
		GameObject finish = Make("Panel - Finish", null);
		finish.AddComponent<GameFinishWindow>();
		finish.transform.localPosition = new Vector3(-1300f, 50f, 0f);
		UIPlayAnimation play = Make("Panel - Main", null).AddComponent<UIPlayAnimation>();
		play.eventReceiver = finish;
		play.callWhenFinished = "DisplayMenu";
		Make("star", finish).AddComponent<UITexture>();
		Make("finishTagTexture", finish).AddComponent<UITexture>();
		Button("Button - Next", finish, "MainCamera", "Next");
		Button("Button - Retry", finish, "MainCamera", "ReloadGame");
		Button("Button - Exit", finish, "MainCamera", "Exit");
		BuildDialog();
		Label("logLabel", null, "").AddComponent<LogLabel>();
	}

	private static void Slider(string pName, Vector3 pPosition, GameObject pReceiver, string pMethod)
	{
		GameObject go = Make(pName, null);
		go.transform.localPosition = pPosition;
		UISlider slider = go.AddComponent<UISlider>();
		slider.eventReceiver = pReceiver;
		slider.functionName = pMethod;
		go.AddComponent<UISprite>();
		go.AddComponent<Renderer>();
	}

	private static void BuildDialog()
	{
		GameObject dialog = Make("Dialog", null);
		dialog.AddComponent<DialogWindow>();
		dialog.transform.localScale = Vector3.zero;
		Label("menuLabel", dialog, "").AddComponent<UILocalize>();
		// Both dialog buttons have a child named Label, as do the level items. Show lists each
		// under its parent, and GameObject.Find("Label") returns the first one made.
		Label("Label", Button("Button - Positive", dialog, "Dialog", "Positive"), "").AddComponent<UILocalize>();
		Label("Label", Button("Button - Negative", dialog, "Dialog", "Close"), "").AddComponent<UILocalize>();
	}

	private static void BuildLevelSelect()
	{
		Make("bg_Texture", null).AddComponent<UITexture>();
		Make("LevelManager", null).AddComponent<LevelManager>();
		// Sixteen level items named "1" to "16", all at (0, -400, 0).
		for (int i = 1; i <= 16; i++)
		{
			GameObject item = Make(i.ToString(), null);
			item.transform.localPosition = new Vector3(0f, -400f, 0f);
			item.AddComponent<LevelItemClick>();
			item.AddComponent<UIButton>();
			item.AddComponent<UIButtonOffset>();
			Make("Label", item).AddComponent<UILabel>();
			Make("Star", item).AddComponent<UITexture>();
		}
		Button("Button - Back", null, "LevelManager", "BackToStage");
		Button("Button - Store", null, "LevelManager", "GotoStore");
		Button("Button - Help", null, "LevelManager", "GotoInstructions");
		Label("crystal_Label", null, "").AddComponent<CrystalLabel>();
		BuildDialog();
	}

	private static void BuildHelp()
	{
		Make("HelpManager", null).AddComponent<HelpManager>();
		Make("upTexture", null).AddComponent<UITexture>();
		Make("lowerTexture", null).AddComponent<UITexture>();
		Label("upLabel", null, "").AddComponent<UILocalize>();
		Label("lowerLabel", null, "").AddComponent<UILocalize>();
		for (int i = 1; i <= 5; i++) Label(i.ToString(), null, "o");
	}

	private static void BuildShowcase()
	{
		GameObject cam2D = Make("2D Camera", null);
		cam2D.AddComponent<Camera>();
		GameObject cam3D = Make("3D Camera", null);
		// The InstructionManager sits on the 2D camera and is handed the 3D camera's Camera
		// component.
		cam2D.AddComponent<InstructionManager>().Camera3D = cam3D.AddComponent<Camera>();
		cam3D.AddComponent<SmoothFollow>();
		Label("infoLabel", null, "").AddComponent<UILocalize>();
		// Eleven items, named "0" to "10".
		for (int i = 0; i <= 10; i++) Make(i.ToString(), null).AddComponent<ItemClick>();
	}
}

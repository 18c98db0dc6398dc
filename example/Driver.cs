/*
 * Turns typed commands into input for the engine and prints the screen as text. Boot prepares and
 * loads a scene. Run parses one command line and then either holds a key or touch for single
 * engine steps, or sends a message to a named object; most commands then call Settle. Settle
 * decides that motion has stopped by comparing a text snapshot of every tagged object's transform
 * from one step to the next. Show and Board only read: labels, textures, windows, the camera,
 * music, weather, blocks and a grid of floor tiles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part: loads scenes, steps the frames, feeds keys, touches and clicks, and prints
/// the screen as text.
/// </summary>
public static class Driver
{
	/// <summary>After a command, steps run until nothing on the screen has moved for mQuietSteps
	/// steps, or mMaxSteps have run.</summary>
	public static int mQuietSteps = 15;
	public static int mMaxSteps = 400;
	private static bool mPrefabsRegistered;

	/// <summary>
	/// Prefabs are registered and the builder installed before LoadScene. Settle runs last, so the
	/// first command meets a scene at rest.
	/// </summary>
	public static void Boot(int pScene, int pStage, int pLevel)
	{
		if (!mPrefabsRegistered) Scenes.RegisterPrefabs();
		mPrefabsRegistered = true;
		Engine.mSceneBuilder = Scenes.Build;
		// A stage or level of zero or less leaves the earlier value, so Boot(4, 0, 0) keeps the
		// last stage and level.
		if (pStage > 0) GameManager.mStageNumber = pStage;
		if (pLevel > 0) GameManager.mLevelNumber = pLevel;
		Engine.LoadScene(pScene);
		Settle();
	}

	/// <summary>Runs the steps that the motion started needs; a scene that loads starts the count again.</summary>
	public static void Settle()
	{
		// last starts null, so the first snapshot never counts as quiet; with mQuietSteps 15 and
		// nothing moving, 16 steps run.
		string last = null;
		int quiet = 0;
		for (int i = 0; i < mMaxSteps && quiet < mQuietSteps; i++)
		{
			// i goes to 0 and the loop's i++ makes it 1, so a scene load restarts the step cap;
			// quiet is not reset.
			if (Engine.Step()) i = 0;
			string now = Poses();
			// Any difference in the snapshot text resets quiet to 0.
			quiet = now == last ? quiet + 1 : 0;
			last = now;
		}
	}

	// Every object's exact place, turn and size.
	private static string Poses()
	{
		StringBuilder poses = new StringBuilder();
		// Tags are read one at a time, so objects with other tags, and inactive ones, neither stop
		// nor start the quiet count.
		foreach (string tag in new[] { "Untagged", "Player", "Floor" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
			{
				Transform t = go.transform;
				// The rotation's w and the scale's z are not part of the snapshot. "R" prints
				// round-trip digits, so the smallest change in any other value breaks the quiet.
				foreach (float f in new[] { t.localPosition.x, t.localPosition.y, t.localPosition.z, t.localRotation.x, t.localRotation.y, t.localRotation.z, t.localScale.x, t.localScale.y })
					poses.Append(f.ToString("R", CultureInfo.InvariantCulture)).Append(' ');
			}
		return poses.ToString();
	}

	private static readonly Dictionary<string, KeyCode> mKeys = new Dictionary<string, KeyCode> {
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "escape", KeyCode.Escape } };

	/// <summary>Runs one command line and the steps that follow it.</summary>
	public static void Run(string pLine)
	{
		// Empty entries are dropped, so extra spaces make no empty words, and a blank line returns
		// before Settle.
		string[] words = pLine.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words, 1, words.Length - 1);
		KeyCode key;
		if (mKeys.TryGetValue(words[0], out key))
		{
			Input.SetKey(key, true);
			Engine.Step();
			Input.SetKey(key, false);
		}
		else if (words[0] == "swipe" && words.Length == 5)
		{
			Vector2 from = Point(words[1], words[2]), to = Point(words[3], words[4]);
			// A swipe takes three steps: down at the start, one move straight to the end, then up
			// at the end, with no points in between.
			Touches(new Touch(from, TouchPhase.Began), new Touch(to, TouchPhase.Moved), new Touch(to, TouchPhase.Ended));
		}
		else if (words[0] == "tap" && words.Length == 3)
		{
			Vector2 at = Point(words[1], words[2]);
			Touches(new Touch(at, TouchPhase.Began), new Touch(at, TouchPhase.Ended));
		}
		else if (words[0] == "click")
		{
			GameObject clicked = Found(rest);
			(string, string) message;
			if (clicked != null)
			{
				clicked.SendMessage("OnClick");
				// Besides the object's own OnClick, the method that Scenes recorded under this
				// name is sent to the receiver, when an active object has that name; in the game,
				// "click Button - Retry" sends ReloadGame to MainCamera.
				if (Scenes.mClicks.TryGetValue(rest, out message) && GameObject.Find(message.Item1) != null)
					GameObject.Find(message.Item1).SendMessage(message.Item2);
			}
		}
		else if (words[0] == "send" && words.Length > 2)
		{
			// The longest run of words that names an object is the name.
			int n = words.Length - 2;
			while (n > 1 && GameObject.Find(string.Join(" ", words, 1, n)) == null) n--;
			// For "send Dialog Open 0", n starts at 2 and "Dialog Open" is not found, so n drops
			// to 1: the name is Dialog, the method Open and the value "0". The search stops at one
			// word, and Found reports a name that still fails.
			GameObject target = Found(string.Join(" ", words, 1, n));
			string value = string.Join(" ", words, n + 2, words.Length - n - 2);
			// An empty value is sent as null; any other value goes as a string, unparsed.
			if (target != null) target.SendMessage(words[n + 1], value.Length > 0 ? value : null);
		}
		else if (words[0] == "slide" && words.Length > 2)
		{
			GameObject slider = Found(string.Join(" ", words, 1, words.Length - 2));
			if (slider != null) slider.GetComponent<UISlider>().value = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
		}
		else if (words[0] == "wait" && words.Length == 2)
		{
			// Steps exactly N times and returns without Settle, so motion still running is left
			// unfinished.
			for (int i = int.Parse(words[1]); i > 0; i--) Engine.Step();
			return;
		}
		else if (words[0] == "show")
		{
			Console.Write(Show());
			return;
		}
		else
		{
			Console.WriteLine("commands: up down left right escape | swipe X1 Y1 X2 Y2 | tap X Y | click NAME | send NAME METHOD [VALUE] | slide NAME VALUE | wait N | show");
			return;
		}
		Settle();
	}

	private static Vector2 Point(string x, string y)
	{
		return new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture));
	}

	// One finger: each touch for one step, then none.
	private static void Touches(params Touch[] pTouches)
	{
		foreach (Touch touch in pTouches)
		{
			Input.SetTouches(touch);
			Engine.Step();
		}
		Input.SetTouches();
	}

	private static GameObject Found(string pName)
	{
		GameObject go = GameObject.Find(pName);
		if (go == null) Console.WriteLine("nothing named \"" + pName + "\" on the screen");
		return go;
	}

	/// <summary>The screen as text.</summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		int scene = Engine.mLoadedLevel;
		text.Append("scene " + scene + ": " + Scenes.mNames[scene]);
		if (scene == 3 || scene == 4) text.Append(", stage " + GameManager.mStageNumber + (scene == 4 ? " level " + GameManager.mLevelNumber : ""));
		text.AppendLine();
		List<GameObject> all = new List<GameObject>(GameObject.FindGameObjectsWithTag("Untagged"));
		all.AddRange(GameObject.FindGameObjectsWithTag("Player"));
		foreach (GameObject go in all)
		{
			UILabel label = go.GetComponent<UILabel>();
			string name = go.transform.parent == null ? go.name : go.transform.parent.name + "/" + go.name;
			// Colour is added only when the label is not exactly white, with alpha part of that
			// test, and it is printed as r g b to two places.
			if (label != null)
				text.AppendLine("label " + name + ": " + label.text.Replace("\n", " | ")
					+ (label.color.Equals(Color.white) ? "" : " (colour " + Mathf.Text(label.color.r) + " " + Mathf.Text(label.color.g) + " " + Mathf.Text(label.color.b) + ")"));
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null) text.AppendLine("texture " + name + ": " + (texture.mainTexture == null ? "none" : texture.mainTexture.name) + " " + texture.width + "x" + texture.height);
			if (go.GetComponent<GameFinishWindow>() != null || go.GetComponent<DialogWindow>() != null || go.GetComponent<GameNoteLabel>() != null
				|| go.GetComponent<UISlider>() != null || go.GetComponent<LevelItemClick>() != null)
				text.AppendLine("window " + go.name + " at " + go.transform.localPosition + " scale " + Mathf.Text(go.transform.localScale.x));
			SmoothFollow follow = go.GetComponent<SmoothFollow>();
			if (follow != null)
				text.AppendLine("camera " + go.name + " at " + go.transform.position + " yaw " + Mathf.Text(go.transform.eulerAngles.y)
					+ (follow.target == null ? "" : ", following " + follow.target.name + " at " + follow.target.position + " turned " + Mathf.Text(follow.target.eulerAngles.y)));
			foreach (AudioSource source in go.GetComponents<AudioSource>())
				if (source.loop && source.isPlaying && source.clip != null) text.AppendLine("music " + source.clip.name);
			if (go.name.EndsWith("Snow(Clone)") || go.name.EndsWith("Rain(Clone)") || go.name == "Blizzard(Clone)") text.AppendLine("weather " + go.name);
			if (go.tag == "Player")
				text.AppendLine("block " + go.name + " at " + go.transform.position + " size " + Size(go.transform) + (Active(go) ? ", active" : ""));
		}
		text.Append(Board());
		return text.ToString();
	}

	// The active block is drawn with the unlit shader (CubeBehaviour.SetActive).
	private static bool Active(GameObject pBlock)
	{
		Renderer r = pBlock.GetComponent<Renderer>();
		return pBlock.GetComponent<CubeBehaviour>() != null && r.material.shader != null && r.material.shader.name.StartsWith("Mobile/Unlit");
	}

	// World size along x, y and z.
	private static Vector3 Extent(Transform t)
	{
		Quaternion r = t.rotation;
		Vector3 s = t.lossyScale, e = Vector3.zero;
		// Each local axis, scaled by the lossy scale, is turned into world space and the absolute
		// parts are summed: scale (1, 2, 1) turned 90 degrees about z gives 2x1x1.
		foreach (Vector3 axis in new[] { r * new Vector3(s.x, 0, 0), r * new Vector3(0, s.y, 0), r * new Vector3(0, 0, s.z) })
			e = e + new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
		return e;
	}

	private static string Size(Transform t)
	{
		Vector3 e = Extent(t);
		return Mathf.Text(e.x) + "x" + Mathf.Text(e.y) + "x" + Mathf.Text(e.z);
	}

	private static readonly string mTileMarks = ".cDwLTtxm?";

	/// <summary>The tiles in place and the blocks resting on them, x across and z up.</summary>
	private static string Board()
	{
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
		StringBuilder board = new StringBuilder();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Floor"))
		{
			Floor floor = go.GetComponent<Floor>();
			if (floor != null && floor.mType == FloorType.MoveFloor) board.AppendLine("move floor " + go.name + " turned " + Mathf.Text(go.transform.eulerAngles.y));
			// A tile is drawn only while it sits within 1e-5 of its mPosition, since Vector3 == is
			// approximate; the move-floor line above is printed either way.
			if (floor != null && go.transform.position == floor.mPosition)
				cells[((int)Math.Round(floor.mPosition.x), (int)Math.Round(floor.mPosition.z))] = mTileMarks[(int)floor.mType];
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			Vector3 p = go.transform.position, e = Extent(go.transform);
			// A block counts as resting only if it has a CubeBehaviour and a centre height from
			// 2.4 to 3.3, so heights of 3.1 and 2.6 both pass.
			if (p.y < 2.4f || p.y > 3.3f || go.GetComponent<CubeBehaviour>() == null) continue;
			// A block covers the cells from its centre minus (extent - 1) / 2 to its centre plus
			// that, on x and z, over any tile there; lying along x at x 1.5 with extent 2, it
			// covers x 1 and 2.
			for (int x = (int)Math.Round(p.x - (e.x - 1) / 2); x <= (int)Math.Round(p.x + (e.x - 1) / 2); x++)
				for (int z = (int)Math.Round(p.z - (e.z - 1) / 2); z <= (int)Math.Round(p.z + (e.z - 1) / 2); z++)
					cells[(x, z)] = Active(go) ? 'B' : 'b';
		}
		if (cells.Count == 0) return board.ToString();
		int minX = int.MaxValue, maxX = int.MinValue, minZ = int.MaxValue, maxZ = int.MinValue;
		foreach ((int x, int z) in cells.Keys)
		{
			minX = Math.Min(minX, x); maxX = Math.Max(maxX, x); minZ = Math.Min(minZ, z); maxZ = Math.Max(maxZ, z);
		}
		board.AppendLine("board from x " + minX + " (" + mTileMarks + " tiles by type, B the active block, b another):");
		// Rows go from the largest z down so z grows upward, and a cell with neither tile nor
		// block prints as a space.
		for (int z = maxZ; z >= minZ; z--)
		{
			board.Append("z " + z.ToString().PadLeft(2) + " |");
			for (int x = minX; x <= maxX; x++)
			{
				char c;
				board.Append(' ').Append(cells.TryGetValue((x, z), out c) ? c : ' ');
			}
			board.AppendLine();
		}
		return board.ToString();
	}
}

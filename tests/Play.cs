using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, as in the engine: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through the start as a player does, each test with saved values of its own.
/// </summary>
public abstract class Play
{
	protected readonly string mPrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", mPrefsFile);
		GameManager.isSliderShow = false;
		GlobalParams.mIsDialogShow = false;
		LevelManager.mUnlockLevel = 0;
		StageManager.mUnlockStage = 1;
		GameManager.mStageNumber = 1;
		GameManager.mLevelNumber = 1;
	}

	// What the scripts and the plugin stand-in print while the action runs.
	protected static string Printed(Action pAction)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { pAction(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	protected static void Boot(int pScene, int pStage = 0, int pLevel = 0) { Driver.Boot(pScene, pStage, pLevel); }

	protected static void Run(params string[] pCommands)
	{
		foreach (string command in pCommands) Driver.Run(command);
	}

	protected static T Get<T>(string pName) where T : class { return GameObject.Find(pName).GetComponent<T>(); }

	protected static string Image(string pName) { return Get<UITexture>(pName).mainTexture.name; }

	protected static string Text(string pName) { return Get<UILabel>(pName).text; }

	protected static Vector3 Block { get { return GameObject.FindGameObjectsWithTag("Player")[0].transform.position; } }

	protected static int Scene { get { return Engine.mLoadedLevel; } }

	// The saved values as a new run reads them: from the file.
	protected string Saved { get { return File.Exists(mPrefsFile) ? File.ReadAllText(mPrefsFile) : ""; } }
}

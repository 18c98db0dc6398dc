/*
 * Tests the level select and help screens. It covers the diamond layout of the 16 level buttons,
 * the star or lock each button shows, which levels stay locked, clicks that wait for the slide-in,
 * the first-time detour through help, the buttons and escape key that leave, and paging through
 * help. Buttons are found by their level number as the object name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectAndHelpTest : Play
{
	// Where the button rests, to the 0.1 at which it stops sliding.
	private static Vector3 At(int pLevel)
	{
		// Both axes are rounded to whole units and z is dropped, so exact Vector3 equality holds
		// however the slide ends.
		Vector3 p = GameObject.Find(pLevel.ToString()).transform.localPosition;
		return new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), 0);
	}

	/// <summary>
	/// Returns the texture name of the first UITexture under the button, which is a star image or
	/// "lock".
	/// </summary>
	private static string Star(int pLevel) { return GameObject.Find(pLevel.ToString()).GetComponentInChildren<UITexture>().mainTexture.name; }

	[Fact]
	public void ButtonsSlideIntoADiamondShowingProgressFromTheGame()
	{
		// Level 1 is won first, so its button later shows three stars.
		Boot(4, 1, 1);
		Run("right", "right");
		Boot(3, 1, 1);
		// Grouping the 16 buttons by rounded height gives row sizes 1, 2, 3, 4, 3, 2, 1.
		int[] rows = Enumerable.Range(1, 16).GroupBy(i => At(i).y).Select(g => g.Count()).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 4, 3, 2, 1 }, rows);
		// Level 1 tops the diamond at y 180, and levels 7 and 10 end the middle row at x -216 and
		// 216.
		Assert.Equal(new Vector3(0, 180, 0), At(1));
		Assert.Equal(new Vector3(-216, 0, 0), At(7));
		Assert.Equal(new Vector3(216, 0, 0), At(10));
		Assert.Equal("7", GameObject.Find("7").GetComponentInChildren<UILabel>().text);
		Assert.Equal("star_b_3", Star(1));
		// Level 2 is open but unplayed, so it shows zero stars; level 3 is locked, and stage 1's
		// background is spring.
		Assert.Equal("star_b_0", Star(2));
		Assert.Equal("lock", Star(3));
		Assert.Equal("spring", Image("bg_Texture"));
	}

	[Fact]
	public void OnlyTheUnlockStageLocksLevelsPastTheFurthestUnlocked()
	{
		PlayerPrefs.SetInt(GlobalParams.UNLOCK_STAGE_TAG, 2);
		PlayerPrefs.SetInt(GlobalParams.UNLOCK_LEVEL_TAG, 3);
		// Until the stage select screen loads it, stage 1 is the unlock stage.
		Boot(3, 2, 1);
		// Stage 2 is not yet the unlock stage here, so even level 16 shows as open.
		Assert.Equal("star_b_0", Star(16));
		Boot(2);
		Boot(3, 2, 1);
		Assert.Equal("star_b_0", Star(3));
		// A locked button's texture is 50 wide, and stage 2's background is summer.
		Assert.Equal("lock", Star(4));
		Assert.Equal(50, GameObject.Find("4").GetComponentInChildren<UITexture>().width);
		Assert.Equal("summer", Image("bg_Texture"));
		// A click on locked level 4 is ignored, while open level 3 starts the game on level 3.
		Run("click 4");
		Assert.Equal(3, Scene);
		Run("click 3");
		Assert.Equal(4, Scene);
		Assert.Equal(3, GameManager.mLevelNumber);
		// Stage 1 is no longer the unlock stage, so level 16 is open there.
		Boot(3, 1, 1);
		Assert.Equal("star_b_0", Star(16));
		// With 0 saved as the unlock level, level 1 is still open, and shows so.
		PlayerPrefs.SetInt(GlobalParams.UNLOCK_LEVEL_TAG, 0);
		Boot(3, 2, 1);
		// Level 2 still shows the lock.
		Assert.Equal("star_b_0", Star(1));
		Assert.Equal("lock", Star(2));
	}

	[Fact]
	public void ClicksWaitForTheSlideAndTheFirstTimeGoThroughHelp()
	{
		// Loading scene 3 by hand leaves its buttons mid-slide, so the first click does nothing.
		Boot(1, 1, 1);
		Engine.LoadScene(3);
		Engine.Step();
		Run("click 1");
		Assert.Equal(3, Scene);
		// The first click that lands goes to help (scene 5).
		Run("click 1");
		Assert.Equal(5, Scene);
		// Five taps through help reach the game.
		Run("tap 9 9", "tap 9 9", "tap 9 9", "tap 9 9", "tap 9 9");
		Assert.Equal(4, Scene);
	}

	[Fact]
	public void ButtonsAndEscapeLeaveUnlessADialogIsUp()
	{
		Boot(3, 1, 1);
		// With a dialog open, the back, escape, store, help and level clicks all leave the screen
		// unchanged.
		Run("send Dialog Open 1", "click Button - Back", "escape", "click Button - Store", "click Button - Help", "click 1");
		Assert.Equal(3, Scene);
		// Once Negative closes the dialog, Store opens scene 8 and records scene 3 to return to.
		Run("click Button - Negative", "click Button - Store");
		Assert.Equal(8, Scene);
		Assert.Equal(3, StoreManager.mPreviousSceneNumber);
		Boot(3);
		// Back and escape both lead to scene 2.
		Run("click Button - Back");
		Assert.Equal(2, Scene);
		Boot(3);
		Run("escape");
		Assert.Equal(2, Scene);
		Boot(3);
		// Help opened from this screen stays for four taps and returns to scene 3 on the fifth.
		Run("click Button - Help", "tap 9 9", "tap 9 9", "tap 9 9", "tap 9 9");
		Assert.Equal(5, Scene);
		Run("tap 9 9");
		Assert.Equal(3, Scene);
	}

	[Fact]
	public void HelpTurnsOnePagePerTapAndShowsTheBanner()
	{
		// Loading help prints the banner call, and the first page shows the cube pictures, a white
		// dot 1 and a gray dot 2.
		Assert.Contains("plugin: showBanner()", Printed(() => Boot(5)));
		Assert.Equal("figure_cube", Image("upTexture"));
		Assert.Equal("figure_activecube", Image("lowerTexture"));
		Assert.Equal("Swipe or press the arrows to roll the block.", Text("upLabel"));
		Assert.Equal(Color.white, Get<UILabel>("1").color);
		Assert.Equal(Color.gray, Get<UILabel>("2").color);
		// One tap turns to page 2 and lights its dot.
		Run("tap 9 9");
		Assert.Equal("figure_destination", Image("upTexture"));
		Assert.Equal(Color.white, Get<UILabel>("2").color);
		// Three more taps reach the move floor page, which has no lower picture or label.
		Run("tap 9 9", "tap 9 9", "tap 9 9");
		Assert.Equal("figure_move", Image("upTexture"));
		Assert.Equal("Move floor: stand on it and it slides the block to its target.", Text("upLabel"));
		Assert.Null(GameObject.Find("lowerTexture"));
		Assert.Null(GameObject.Find("lowerLabel"));
	}
}

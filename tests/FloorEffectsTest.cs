/*
 * Tests how special floor tiles react to the block: crumbling ice, weak tiles, transports, split
 * blocks, move floors, triggers and the mystery tile, plus the first level's guide notes and each
 * stage's background, music and weather. Each test boots a level, drives it with Run commands or
 * raw key presses and Engine steps, then reads block and tile positions, tile counts, label text
 * and image names from the scene. Losses and wins are read from the finish panel's star image:
 * star_b_0 for a loss and star_b_3 for a three-star win.
 */
using System;
using UnityEngine;
using Xunit;

public class FloorEffectsTest : Play
{
	/// <summary>
	/// Counts every object tagged Floor, so a rise shows tiles being built and a fall shows tiles
	/// being removed.
	/// </summary>
	private static int Tiles { get { return GameObject.FindGameObjectsWithTag("Floor").Length; } }

	// A tile sent back flies to where it came from and is destroyed there, once its float steps
	// reach that point.
	private static bool InPlace(string pTile)
	{
		GameObject tile = GameObject.Find(pTile);
		// A destroyed tile and a tile still in flight both give false.
		return tile != null && tile.transform.position == tile.GetComponent<Floor>().mPosition;
	}

	/// <summary>
	/// The split test reads this to see a half's shading change when a click switches halves.
	/// </summary>
	private static bool Lit(string pBlock)
	{
		return GameObject.Find(pBlock).GetComponent<Renderer>().material.shader.name.StartsWith("Mobile/Unlit");
	}

	[Fact]
	public void CrumblingIceBreaksOnceLeftAndTheBlockFallsThere()
	{
		Boot(4, 4, 4);
		// The ice tile 1-0 starts at height 2.05, checked to three decimals.
		Assert.Equal(2.05f, GameObject.Find("1-0").transform.position.y, 3);
		Run("right");
		Assert.NotNull(GameObject.Find("1-0"));
		// The second roll takes the block off the ice, and only then do tiles 1-0 and 2-0
		// disappear.
		Run("right");
		Assert.Null(GameObject.Find("1-0"));
		Assert.Null(GameObject.Find("2-0"));
		// Rolling back onto the emptied cells drops the block, which ends as a loss.
		Run("left");
		Assert.Equal("star_b_0", Image("star"));
	}

	[Fact]
	public void WeakTileHoldsALyingBlockButBreaksUnderAStandingOne()
	{
		Boot(4, 1, 5);
		// A lying block on the weak tile rests with its centre at (1.5, 2.6, 0), and the tile
		// holds.
		Run("right");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
		// Standing the block up on tile 3-3 breaks it, and the block drops below y = 0, a loss.
		Run("right", "up", "up");
		Assert.Null(GameObject.Find("3-3"));
		Assert.True(Block.y < 0);
		Assert.Equal("star_b_0", Image("star"));
	}

	[Fact]
	public void TransportFliesTheBlockToItsTarget()
	{
		Boot(4, 1, 6);
		// A standing block sits at height 3.1 (as at the start, (0, 3.1, 0)), so the transport has
		// set the block down upright at x 6, z 2.
		Run("right", "right");
		Assert.Equal(new Vector3(6, 3.1f, 2), Block);
		Run("right", "right");
		Assert.Equal("star_b_3", Image("star"));
	}

	[Fact]
	public void SplitHalvesSwitchOnClickAndMergeWhenSideBySide()
	{
		Boot(4, 1, 7);
		Run("right", "right");
		// After two rolls the block has split; the second half is the object named
		// blox(Clone)(Clone), lying at (7, 2.6, 2), while the first half stays lit.
		Assert.Equal(new Vector3(7, 2.6f, 2), GameObject.Find("blox(Clone)(Clone)").transform.position);
		Assert.True(Lit("blox(Clone)"));
		// Clicking the second half turns the first half's lit shading off.
		Run("click blox(Clone)(Clone)");
		Assert.False(Lit("blox(Clone)"));
		// Rolling left brings the halves side by side. They merge into a single Player-tagged
		// block lying at (5.5, 2.6, 2), and that block is lit again.
		Run("left");
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Equal(new Vector3(5.5f, 2.6f, 2), Block);
		Assert.True(Lit("blox(Clone)"));
	}

	[Fact]
	public void MergedBlockPlaysOnAndWins()
	{
		Boot(4, 1, 7);
		// Two rolls split the block and the next two merge it and reach the destination for three
		// stars.
		Run("right", "right", "right", "right");
		Assert.Equal("star_b_3", Image("star"));
	}

	[Fact]
	public void HalfRolledOffTheBoardLoses()
	{
		Boot(4, 1, 7);
		// After the split, one roll left runs the active half off the board.
		Run("right", "right", "left");
		Assert.Equal("star_b_0", Image("star"));
	}

	[Fact]
	public void MoveFloorFacesItsTargetAndSlidesTheBlockThere()
	{
		Boot(4, 1, 8);
		// Tile 3-0 already faces its target at yaw 180 before any move, and two rolls end with the
		// block standing at (6, 3.1, 0).
		Assert.Equal(180, GameObject.Find("3-0").transform.eulerAngles.y, 3);
		Run("right", "right");
		Assert.Equal(new Vector3(6, 3.1f, 0), Block);
	}

	/// <summary>
	/// Each row builds one move floor at (pX, 2, pZ) with a target tile name and expects a yaw; for
	/// example, from (3, 5) toward "3-2" it turns to 270, and from (3, 2) toward "3-5" to 90.
	/// </summary>
	[Theory]
	[InlineData(3, 5, "3-2", 270)]
	[InlineData(3, 2, "3-5", 90)]
	[InlineData(5, 3, "2-3", 0)]
	[InlineData(2, 3, "5-3", 180)]
	[InlineData(2, 3, "5-4", 0)]
	public void MoveFloorTurnsTowardItsTarget(int pX, int pZ, string pTarget, float pYaw)
	{
		Boot(1);
		// The Floor is made by hand, so the turn is tested without a level around it.
		Floor floor = new GameObject("tile").AddComponent<Floor>();
		floor.mType = FloorType.MoveFloor;
		floor.mPosition = new Vector3(pX, 2, pZ);
		floor.TargetPosition = pTarget;
		// One step is enough for the floor to set its yaw.
		Engine.Step();
		Assert.Equal(pYaw, floor.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void TriggerBuildsTilesOnceAndShowsThemWhileTheBlockWaits()
	{
		Boot(4, 1, 9);
		int tiles = Tiles;
		// Holding right for a single step and then releasing it starts the trigger's show. Over
		// the next 60 steps, the highest camera target x is kept to prove the camera went past 3.5
		// to show the built tiles.
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.Step();
		Input.SetKey(KeyCode.RightArrow, false);
		float furthest = 0;
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
			furthest = Math.Max(furthest, Get<SmoothFollow>("MainCamera").target.position.x);
		}
		// The trigger builds exactly two tiles.
		Assert.Equal(tiles + 2, Tiles);
		Assert.True(furthest > 3.5f);
		// After the show, the camera target is back on the block at x 1.5.
		Run("right");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
		Assert.Equal(1.5f, Get<SmoothFollow>("MainCamera").target.position.x, 3);
		// Leaving the trigger and rolling back onto it builds nothing more, because the tile count
		// is still tiles + 2.
		Run("left", "right");
		Assert.Equal(tiles + 2, Tiles);
		// The built tiles carry the block on to a win, shown by the stage_5 finish tag.
		Run("right", "right", "right");
		Assert.Equal("stage_5", Image("finishTagTexture"));
	}

	[Fact]
	public void XTriggerRemovesTilesOnlyUnderAStandingBlock()
	{
		Boot(4, 1, 10);
		// Two rolls send tiles 1-1 and 2-1 away from their places.
		Run("right", "right");
		Assert.False(InPlace("1-1"));
		Assert.False(InPlace("2-1"));
		// The third roll leaves 4-1 where it rests.
		Run("right");
		Assert.True(InPlace("4-1"));
	}

	[Fact]
	public void MysteryTileOpensItsHiddenLevelOnce()
	{
		Boot(4, 1, 11);
		// Two rolls reach the mystery tile, which opens hidden level 15 of stage 1 and shows its
		// note at full scale.
		Run("right", "right");
		Assert.True(Helper.CheckHiddenLevelOpened(1, 15));
		Assert.Equal("You found a hidden level!", Text("noteLabel"));
		Assert.Equal(1, GameObject.Find("noteLabel").transform.localScale.x, 3);
		// After 100 waiting steps the note has shrunk to scale 0. Stepping off and back on does
		// not bring it back.
		Run("wait 100", "left", "right");
		Assert.Equal(0, GameObject.Find("noteLabel").transform.localScale.x, 3);
	}

	[Fact]
	public void FirstLevelFromLevelSelectGuidesThePlayer()
	{
		// Booting into the level select screen and clicking level 1 goes through five help taps
		// before the game scene 4 starts with the first guide note.
		Boot(3, 1, 1);
		Run("click 1", "tap 9 9", "tap 9 9", "tap 9 9", "tap 9 9", "tap 9 9");
		Assert.Equal(4, Scene);
		Assert.Equal("Swipe on the screen to roll the block.", Text("noteLabel"));
		Run("right");
		Assert.Equal("Roll the block to the destination and stand it upright there.", Text("noteLabel"));
		Assert.Equal(1, GameObject.Find("noteLabel").transform.localScale.x, 3);
		Run("wait 100");
		Assert.Equal(0, GameObject.Find("noteLabel").transform.localScale.x, 3);
	}

	/// <summary>
	/// Sets the stage, reloads scene 4 and steps once. It returns the first weather effect found in
	/// the array's order, or null if none is present.
	/// </summary>
	private static string LoadWeather(int pStage)
	{
		GameManager.mStageNumber = pStage;
		Engine.LoadScene(4);
		Engine.Step();
		foreach (string name in new[] { "Rain(Clone)", "FastSnow(Clone)", "FluffySnow(Clone)", "Blizzard(Clone)" })
			if (GameObject.Find(name) != null) return name;
		return null;
	}

	[Fact]
	public void StagesSetBackgroundMusicAndWeather()
	{
		Boot(1, 1, 1);
		// Stage 2 shows no weather in any of 20 loads, and its background is summer.
		for (int i = 0; i < 20; i++) Assert.Null(LoadWeather(2));
		Assert.Equal("summer", Image("bg_Texture"));
		// The loop reloads stage 3 until a weather effect appears and fails on the 50th try; the
		// rain music and autumn background are then checked.
		int tries = 0;
		while (LoadWeather(3) == null) Assert.True(++tries < 50);
		Assert.Equal("rain", Get<AudioSource>("MainCamera").clip.name);
		Assert.Equal("autumn", Image("bg_Texture"));
		// Stage 4 is reloaded the same way until an effect shows.
		tries = 0;
		while (LoadWeather(4) == null) Assert.True(++tries < 50);
		// After the level is settled and won with two rolls, no snow effect is left in the scene.
		Driver.Settle();
		Run("right", "right");
		Assert.Null(LoadWeatherAfterFinish());
	}

	/// <summary>
	/// Only looks up the snow effects in the current scene and loads nothing.
	/// </summary>
	private static string LoadWeatherAfterFinish()
	{
		foreach (string name in new[] { "FastSnow(Clone)", "FluffySnow(Clone)", "Blizzard(Clone)" })
			if (GameObject.Find(name) != null) return name;
		return null;
	}
}

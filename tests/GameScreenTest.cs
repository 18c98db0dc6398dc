/*
 * Tests the game screen from start to finish: the opening fly-in, rolling by keys and swipes, step
 * counting, winning and losing, the finish panel's buttons, star ratings and the unlock progress
 * saved to PlayerPrefs. Each test boots a level, plays commands through Run, then checks the
 * block's centre, labels, images and saved values.
 */
using System;
using UnityEngine;
using Xunit;

public class GameScreenTest : Play
{
	[Fact]
	public void OpeningFliesTilesInDropsTheBlockAndShowsTheDestination()
	{
		Boot(1, 1, 1);
		Engine.LoadScene(4);
		Engine.Step();
		// Right after loading, the destination has not yet reached (3, 2, 0); 300 steps let the
		// opening finish.
		Assert.NotEqual(new Vector3(3, 2, 0), GameObject.Find("Destination(Clone)").transform.position);
		float furthest = 0;
		// The furthest camera target x is kept to show the camera went out past 2.9 before
		// returning to the block at 0.
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			furthest = Math.Max(furthest, Get<SmoothFollow>("MainCamera").target.position.x);
		}
		Assert.Equal(new Vector3(3, 2, 0), GameObject.Find("Destination(Clone)").transform.position);
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		Assert.True(furthest > 2.9f);
		Assert.Equal(0, Get<SmoothFollow>("MainCamera").target.position.x, 3);
	}

	[Fact]
	public void ArrowKeysRollOneStepAndCountIt()
	{
		Boot(4, 1, 1);
		// A roll from standing at (0, 3.1, 0) leaves the block lying with its centre at (1.5, 2.6,
		// 0), and counts one step.
		Run("right");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
		Assert.Equal("Steps 1", Text("StepLabel"));
		// Rolling back also counts, so undoing a move gives "Steps 2", not 0.
		Run("left");
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		Assert.Equal("Steps 2", Text("StepLabel"));
	}

	[Fact]
	public void SwipesAreReadTurnedByTheCameraYaw()
	{
		Boot(4, 1, 1);
		// A drag straight up the screen (x stays 400) leaves the block where it was.
		Run("swipe 400 200 400 300");
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		// A drag of 100 right and 100 up rolls the block right.
		Run("swipe 300 200 400 300");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
	}

	[Fact]
	public void StandingOnTheDestinationWinsAndSavesProgress()
	{
		Boot(4, 1, 1);
		// Two rolls stand the block on the destination. The finish panel slides to (0, 50, 0),
		// three stars show, and the save gets 3 stars for stage 1 level 1 and unlock level 2.
		Run("right", "right");
		Assert.Equal(new Vector3(0, 50, 0), GameObject.Find("Panel - Finish").transform.localPosition);
		Assert.Equal("star_b_3", Image("star"));
		Assert.Equal("stage_5", Image("finishTagTexture"));
		Assert.Contains("i:stars1-1\t3", Saved);
		Assert.Contains("i:unlocklvltag\t2", Saved);
	}

	[Fact]
	public void RollingOffTheBoardLoses()
	{
		Boot(4, 1, 1);
		// Losing shows the stage_3 finish tag and no Next button.
		Run("left");
		Assert.True(Block.y < 0);
		Assert.Equal("star_b_0", Image("star"));
		Assert.Equal("stage_3", Image("finishTagTexture"));
		Assert.Null(GameObject.Find("Button - Next"));
	}

	[Fact]
	public void FinishPanelLoadsNextSameOrLevelSelect()
	{
		Boot(4, 1, 1);
		// Next loads level 2 and resets the step label to 0.
		Run("right", "right", "click Button - Next");
		Assert.Equal(2, GameManager.mLevelNumber);
		Assert.Equal("Steps 0", Text("StepLabel"));
		// Retry after a loss keeps level 2 and moves the panel back off screen to x -1300.
		Run("left", "click Button - Retry");
		Assert.Equal(2, GameManager.mLevelNumber);
		Assert.Equal(new Vector3(-1300, 50, 0), GameObject.Find("Panel - Finish").transform.localPosition);
		// Exit and the escape key both return to scene 3.
		Run("left", "click Button - Exit");
		Assert.Equal(3, Scene);
		Boot(4, 1, 1);
		Run("escape");
		Assert.Equal(3, Scene);
	}

	[Fact]
	public void NextAfterTheLastLevelGoesOnOnlyPastStagesNotUnlockedFurthest()
	{
		// Winning level 16 of stage 2 and pressing Next moves on to stage 3 level 1.
		Boot(4, 2, 16);
		Run("right", "right", "right", "right", "click Button - Next");
		Assert.Equal(3, GameManager.mStageNumber);
		Assert.Equal(1, GameManager.mLevelNumber);
		// Level 16 of stage 1 wins with three stars, yet offers no Next button.
		Boot(4, 1, 16);
		Run("right", "right");
		Assert.Equal("star_b_3", Image("star"));
		Assert.Null(GameObject.Find("Button - Next"));
	}

	/// <summary>
	/// GameFinish(true) is called directly with a set step count, on a level whose saved rating is
	/// already 2. pStar[7] is the star image's digit, so the row with 6 steps expects Math.Max(2,
	/// 1) = 2 kept, and the row with 4 steps expects 3.
	/// </summary>
	[Theory]
	[InlineData(4, "star_b_3")]
	[InlineData(5, "star_b_2")]
	[InlineData(6, "star_b_1")]
	public void StarsFollowTheMovesAgainstMinstep(int pSteps, string pStar)
	{
		Boot(4, 1, 2);
		Helper.SetLevelStar(1, 2, 2);
		GameManager.mStepCount = pSteps;
		Get<GameManager>("MainCamera").GameFinish(true);
		Assert.Equal(pStar, Image("star"));
		// Only a better rating is kept.
		Assert.Equal(Math.Max(2, pStar[7] - '0'), Helper.GetLevelStar(1, 2));
	}

	[Fact]
	public void OnlyTheFurthestLevelOfTheUnlockStageUnlocksTheNext()
	{
		// The unlock level starts at 3. Wins on stage 1 level 1 and stage 2 level 3 leave it at 3;
		// only the win on stage 1 level 3 raises it to 4.
		PlayerPrefs.SetInt(GlobalParams.UNLOCK_LEVEL_TAG, 3);
		Boot(4, 1, 1);
		Run("right", "right");
		Boot(4, 2, 3);
		Run("right", "right");
		Assert.Equal(3, PlayerPrefs.GetInt(GlobalParams.UNLOCK_LEVEL_TAG));
		Boot(4, 1, 3);
		Run("right", "right", "right", "right", "right", "right");
		Assert.Equal(4, PlayerPrefs.GetInt(GlobalParams.UNLOCK_LEVEL_TAG));
	}
}

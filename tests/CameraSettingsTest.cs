/*
 * Checks the camera setting sliders in the game scene through Boot and Run. The setting button
 * slides the sliders in and out, and input does not move the block while they are in. Slider
 * values set the follow height and yaw, and the values are saved.
 */
using UnityEngine;
using Xunit;

public class CameraSettingsTest : Play
{
	/// <summary>
	/// 100 is where Scenes builds the horizontal slider, and -610 is where the setting button puts
	/// it.
	/// </summary>
	private static float SliderX { get { return GameObject.Find("Slider - Horizontal").transform.localPosition.x; } }

	[Fact]
	public void SettingButtonSlidesTheSlidersInAndFreezesTheBlockUntilTheyAreOut()
	{
		Boot(4, 1, 2);
		Run("click Button - Setting");
		// Precision 0 compares after rounding to whole numbers.
		Assert.Equal(-610, SliderX, 0);
		Assert.Equal(45, GameObject.Find("Slider - Vertical").transform.localPosition.y, 0);
		Run("right", "tap 500 50", "slide Slider - Horizontal 0.25");
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		Assert.Equal(-610, SliderX, 0);
		// A value set while the sliders are in is saved only when they go out.
		Assert.DoesNotContain("sliderhv", Saved);
		Run("click Button - Setting");
		Assert.Equal(100, SliderX, 0);
		Assert.Contains("f:sliderhv\t0.25", Saved);
		// A swipe that starts outside the sliders closes them without moving the block.
		Run("click Button - Setting", "swipe 100 400 100 300");
		Assert.Equal(100, SliderX, 0);
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		Run("right");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
	}

	[Fact]
	public void SettingButtonDoesNothingOverTheFinishPanelOrADialog()
	{
		Boot(4, 1, 1);
		Run("send Dialog Open 0", "click Button - Setting");
		Assert.Equal(100, SliderX, 0);
		Run("click Button - Negative", "right", "right", "click Button - Setting");
		// Two rights end the level, and over the finish panel the setting button leaves the
		// sliders closed.
		Assert.Equal("stage_5", Image("finishTagTexture"));
		Assert.Equal(100, SliderX, 0);
	}

	[Fact]
	public void SlidersSetFollowHeightAndYaw()
	{
		Boot(4, 1, 2);
		Run("slide Slider - Vertical 0", "slide Slider - Horizontal 0.5");
		Assert.Equal(3, Get<SmoothFollow>("MainCamera").height);
		// The values here and below fit height 3 + 15 × vertical and yaw 360 × horizontal:
		// vertical 0 gives 3, 0.2 gives 6 and 1 gives 18, and horizontal 0.25 gives 90.
		Assert.Equal(180, GameManager.currentRotation);
		Run("slide Slider - Vertical 1");
		Assert.Equal(18, Get<SmoothFollow>("MainCamera").height);
		// Camera y is the block's 3.1 plus the follow height of 18.
		Assert.Equal(3.1f + 18, GameObject.Find("MainCamera").transform.position.y, 3);
		Assert.Equal(180, GameObject.Find("MainCamera").transform.eulerAngles.y, 3);
		// Turned round, a drag to the screen's left rolls the block right.
		Run("swipe 400 200 300 200");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
	}

	[Fact]
	public void SavedValuesApplyWhenTheScreenOpensAndAreSavedOnFinishAndExit()
	{
		Boot(4, 1, 1);
		Assert.Equal(4, Get<SmoothFollow>("MainCamera").height);
		Assert.Equal(45, GameManager.currentRotation);
		Run("slide Slider - Horizontal 0.25", "slide Slider - Vertical 0.2", "right", "right");
		Assert.Contains("f:sliderhv\t0.25", Saved);
		Boot(4, 1, 1);
		Assert.Equal(90, GameManager.currentRotation);
		Assert.Equal(6, Get<SmoothFollow>("MainCamera").height);
		Run("slide Slider - Horizontal 0.5", "escape");
		Assert.Contains("f:sliderhv\t0.5", Saved);
	}
}

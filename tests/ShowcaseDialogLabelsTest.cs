/*
 * Tests the showcase screen, the mute button, dialogs, buying a stage, the note, log and crystal
 * labels, and the finish panel's slide. It also tests Helper's saved stars, hidden-level rules, ad
 * switch, rate count and plugin calls. Printed captures what an action writes to the console, so
 * plugin and URL calls are checked by their printed lines.
 */
using System;
using UnityEngine;
using Xunit;

public class ShowcaseDialogLabelsTest : Play
{
	/// <summary>
	/// Checks that the mute icon and the listener volume agree.
	/// </summary>
	private static void Sound(bool pOn)
	{
		Assert.Equal(pOn ? "sound_enable" : "sound_disable", Image("Mute Icon"));
		Assert.Equal(pOn ? 1 : 0, AudioListener.volume);
	}

	[Fact]
	public void ShowcaseTurnsOneItemWithItsTextAndTheBlockTakesNoInput()
	{
		// Item 4 puts the ice tile at (15, 0, 0), with the showcase camera following it and its
		// text shown.
		Boot(6);
		Run("click 4");
		GameObject ice = GameObject.Find("ice(Clone)");
		Assert.Equal(new Vector3(15, 0, 0), ice.transform.position);
		Assert.Same(ice.transform, Get<SmoothFollow>("3D Camera").target);
		Assert.Equal("Ice tile: it holds a lying block, but breaks under a standing one.", Text("infoLabel"));
		// Ten waiting steps turn the item by 10 degrees. The comparison is taken mod 360, so a
		// turn past 360 still matches.
		float yaw = ice.transform.eulerAngles.y;
		Run("wait 10");
		Assert.Equal((yaw + 10) % 360, ice.transform.eulerAngles.y, 2);
		// Item 9 is the move floor and item 10 the block. The block shows without CubeBehaviour,
		// so it takes no input, and it leaves the move floor's text in place.
		Run("click 9", "click 10");
		Assert.Null(GameObject.Find("ice(Clone)"));
		Assert.Null(GameObject.Find("movefloor(Clone)"));
		Assert.Null(GameObject.Find("blox(Clone)").GetComponent<CubeBehaviour>());
		Assert.Equal("Move floor: stand on it and it slides the block to its target.", Text("infoLabel"));
		Run("escape");
		Assert.Equal(1, Scene);
	}

	[Fact]
	public void BlockShownFirstLeavesTheTextEmptyAndTheScreenStillShows()
	{
		Boot(6);
		// The show command prints each label. An infoLabel line followed directly by a newline
		// means the block, shown first, left the text empty.
		Assert.Contains("label infoLabel: " + Environment.NewLine, Printed(() => Run("click 10", "show")));
		// A later item still fills the text.
		Run("click 2");
		Assert.StartsWith("Wooden tile", Text("infoLabel"));
	}

	[Fact]
	public void MuteButtonTogglesTheVolumeAndKeepsTheChoice()
	{
		Boot(4, 1, 1);
		Sound(true);
		Run("click Button - Mute");
		Sound(false);
		// The volume is restored by hand, so the reboot must restore the muted choice itself.
		AudioListener.volume = 1;
		Boot(4, 1, 1);
		Sound(false);
		Run("click Button - Mute");
		Sound(true);
	}

	[Fact]
	public void DialogGrowsInBlocksInputAndItsButtonsCloseIt()
	{
		Boot(4, 1, 1);
		// Dialog 0 grows to full scale and offers "Rate now".
		Run("send Dialog Open 0");
		Assert.Equal(1, GameObject.Find("Dialog").transform.localScale.x, 3);
		Assert.Equal("Rate now", GameObject.Find("Button - Positive").GetComponentInChildren<UILabel>().text);
		// While the dialog is up, a roll and a second open are both ignored: the block stays at
		// the start and the rate text remains.
		Run("right", "send Dialog Open 10");
		Assert.Equal(new Vector3(0, 3.1f, 0), Block);
		Assert.Equal("Do you enjoy the game? Please rate it.", Text("menuLabel"));
		// Positive prints an OpenURL call and closes the dialog, after which rolls work again.
		Assert.Contains("OpenURL", Printed(() => Run("click Button - Positive")));
		Assert.Null(GameObject.Find("Dialog"));
		Run("right");
		Assert.Equal(new Vector3(1.5f, 2.6f, 0), Block);
		// On a fresh boot, dialog 10 offers the full version, and its Positive button also opens a
		// URL.
		Boot(4, 1, 1);
		Run("send Dialog Open 10");
		Assert.Equal("Get the full version with every stage?", Text("menuLabel"));
		Assert.Contains("OpenURL", Printed(() => Run("click Button - Positive")));
	}

	[Fact]
	public void BuyingAStageOpensNothingAndFreesTheLevelButtonsAfterwards()
	{
		Boot(3, 1, 1);
		// With the locked-stage dialog up, a click on level 1 is ignored.
		Run("send Dialog Open 1", "click 1");
		Assert.Equal(3, Scene);
		Assert.Equal("This stage is locked. Unlock it?", Text("menuLabel"));
		// Positive prints nothing and leaves stage 2 unpaid.
		Assert.Equal("", Printed(() => Run("click Button - Positive")));
		Assert.False(Helper.StageIsPayed(2));
		// Once the dialog is gone, level 1 goes through help as usual.
		Run("click 1");
		Assert.Equal(5, Scene);
	}

	[Fact]
	public void LabelsShowNotesLogsAndCrystals()
	{
		Boot(4, 1, 1);
		GameNoteLabel note = Get<GameNoteLabel>("noteLabel");
		// A key shows its localized text.
		note.DisplayNoteWithKey("GuideNoteSlide");
		Assert.Equal("Swipe on the screen to roll the block.", Text("noteLabel"));
		note.DisplayNoteWithMsgBody("plain words");
		Assert.Equal("plain words", Text("noteLabel"));
		// A text with no localization is its own key.
		note.DisplayNoteWithKeyAndValue("Level {0} is open", "15");
		Assert.Equal("Level 15 is open", Text("noteLabel"));
		// Each DisplayLog call adds a newline and then its text, so the label starts with a
		// newline.
		Run("send logLabel DisplayLog first", "send logLabel DisplayLog second line");
		Assert.Equal("\nfirst\nsecond line", Text("logLabel"));
		Helper.UpdateStarDisplay(7);
		Boot(3, 1, 1);
		// Only the call made on the level select screen is checked, through crystal_Label.
		Helper.UpdateStarDisplay(12);
		Assert.Equal("12", Text("crystal_Label"));
	}

	[Fact]
	public void FinishPanelSlidesInAndOut()
	{
		Boot(4, 1, 1);
		// DisplayMenu brings the panel to (0, 50, 0), and HideMenu sends it back to x -1300,
		// checked to two decimals.
		Run("send Panel - Finish DisplayMenu");
		Assert.Equal(new Vector3(0, 50, 0), GameObject.Find("Panel - Finish").transform.localPosition);
		Run("send Panel - Finish HideMenu");
		Assert.Equal(-1300, GameObject.Find("Panel - Finish").transform.localPosition.x, 2);
	}

	[Fact]
	public void ThreeStarsEverywhereOpenTheHiddenLevels()
	{
		Boot(1);
		// A saved rating reads back as it was set.
		Helper.SetLevelStar(2, 3, 2);
		Assert.Equal(2, Helper.GetLevelStar(2, 3));
		// Three stars on the regular levels 1 to 14 open the hidden level 15; 15 and 16 need none.
		for (int level = 1; level <= 14; level++) Helper.SetLevelStar(1, level, 3);
		// Level 16 of stage 1 stays closed, and so does level 15 of stage 2, which has no stars.
		Assert.True(Helper.CheckHiddenLevelOpened(1, 15));
		Assert.False(Helper.CheckHiddenLevelOpened(1, 16));
		Assert.False(Helper.CheckHiddenLevelOpened(2, 15));
		// Fourteen levels at 3 stars give 42 for stage 1; with the 2 stars on stage 2 level 3, the
		// total is 44.
		Assert.Equal(42, Helper.GetStageStarCount(1));
		Assert.Equal(44, Helper.GetTotalStarCount());
		// Level 16 opens in every stage only once levels 1 to 14 of all five stages have three
		// stars.
		for (int stage = 2; stage <= 5; stage++)
			for (int level = 1; level <= 14; level++) Helper.SetLevelStar(stage, level, 3);
		for (int stage = 1; stage <= 5; stage++) Assert.True(Helper.CheckHiddenLevelOpened(stage, 16));
	}

	[Fact]
	public void AdSwitchRateCountAndPaidStagesFollowTheSavedValues()
	{
		Boot(1);
		// The ad switch is on at 199 crystals, off at 200 and on again at 0.
		GlobalParams.CURRENT_CRYSTAL = 199;
		Helper.UpdateAdSwitcher();
		Assert.True(Helper.getAdSwitcher());
		GlobalParams.CURRENT_CRYSTAL = 200;
		Helper.UpdateAdSwitcher();
		Assert.False(Helper.getAdSwitcher());
		GlobalParams.CURRENT_CRYSTAL = 0;
		Helper.UpdateAdSwitcher();
		Assert.True(Helper.getAdSwitcher());
		// Two calls after boot give a rate count of 2.
		Helper.AddRateNoteCount();
		Helper.AddRateNoteCount();
		Assert.Equal(2, Helper.GetRateNoteCount());
		// Stage 1 counts as paid and stage 3 does not.
		Assert.True(Helper.StageIsPayed(1));
		Assert.False(Helper.StageIsPayed(3));
	}

	[Fact]
	public void PluginCallsReachTheStandIn()
	{
		// Each Helper call prints one "plugin:" line. GoogleInAppBilling prints BuyCrystal(), and
		// GameFinished(true) prints the bool as True.
		string printed = Printed(() =>
		{
			Helper.ShowBannerAds();
			Helper.HideBannerAds();
			Helper.ShowSplashAd();
			Helper.GameFinished(true);
			Helper.MoreGames();
			Helper.GoogleInAppBilling();
		});
		foreach (string call in new[] { "showBanner()", "hideBanner()", "showSplashAd()", "gameFinished(True)", "moreGames()", "BuyCrystal()" })
			Assert.Contains("plugin: " + call, printed);
	}
}

/*
 * Holds the game's shared statics: a few mutable runtime values such as the crystal count,
 * language and dialog flags, plus fixed key strings, scene numbers, stage and level counts,
 * currency amounts and spawn heights. Helper builds its PlayerPrefs keys from the tag strings, and
 * scene code passes the scene numbers to Application.LoadLevel. The mutable fields are plain
 * statics, so they start from these initial values on every launch.
 */
using UnityEngine;

public class GlobalParams {
	//是否为中文版
	public static bool mIsChinese = false;
	//当前宝石
	public static  int CURRENT_CRYSTAL = 0;
	public static  int CAMERA_HEIGHT = 0;
	public static  int CAMERA_WIDTH = 0;
    public static GameService mCurrentGameService = GameService.GooglePlay;
	
	public static readonly int RAINDAY_PERCENTAGE = 30;
	public static readonly int SNOWDAY_PERCENTAGE = 40;

	/// <summary>
	/// Helper.UpdateAdSwitcher compares CURRENT_CRYSTAL with this: at 199 crystals ads stay on, and
	/// at 200 or more they are switched off.
	/// </summary>
	public static readonly int DISABLEAD_CRYSTAL_STANDARD = 200;
	public static readonly string CRYSTAL_TAG = "cristaylcount";
	public static readonly string MUTE_TAG = "mute";
	/// <summary>
	/// Prefix of each level's star key; Helper appends the stage, a dash and the level, so stage 2
	/// level 7 is stored under "stars2-7".
	/// </summary>
	public static readonly string LEVELSTARS_TAG = "stars";
	public static readonly string ADSWITCHER_TAG = "adswitcher";
	
	public static readonly string SLIDERV_VALUE_TAG = "slidervv";
	public static readonly string SLIDERH_VALUE_TAG = "sliderhv";
	
	public static readonly string LANGUAGE_CHINESE = "Chinese";
	public static readonly string LANGUAGE_ENGLISH = "English";
	
	public static readonly string RATENOTECOUNT_TAG = "ratenotecount";
	public static readonly int MAXRATENOTECOUNT = 3;
	
	/// <summary>
	/// Build indices handed to Application.LoadLevel by the scene scripts.
	/// </summary>
	public static readonly int WELCOME_SCENE_TAG = 1;
	public static readonly int INSTRUCTION_SCENE_TAG = 5;
	public static readonly int STAGE_SCENE_TAG = 2;
	public static readonly int LEVEL_SCENE_TAG = 3;
	public static readonly int GAME_SCENE_TAG = 4;
	public static readonly int SETTING_SCENE_TAG = 5;
	public static readonly int ABOUT_SCENE_TAG = 7;
	public static readonly int STORE_SCENE_TAG = 8;
	
	public static readonly int SPRING_STAGETAG = 1;
	public static readonly int SUMMER_STAGETAG = 2;
	public static readonly int AUTUMN_STAGETAG = 3;
	public static readonly int WINTER_STAGETAG = 4;
	public static readonly int SPACE_STAGETAG = 5;
	
	/// <summary>
	/// Helper requires three stars only on levels 1 to 14 of a stage, treats 15 as that stage's
	/// hidden level and adds 16 to every stage once all five are perfect.
	/// </summary>
	public static readonly int MAX_STAGE_NUMBER = 5;
	public static readonly int MAX_LEVEL_NUMBER = 16;

	
	
	/// <summary>
	/// Per-stage keys for the string of appended hidden-level numbers, which Helper reads and
	/// writes for stages 1 to 5.
	/// </summary>
	public static readonly string HIDEN_LEVEL_STAGE1 = "hls1";
	public static readonly string HIDEN_LEVEL_STAGE2 = "hls2";
	public static readonly string HIDEN_LEVEL_STAGE3 = "hls3";
	public static readonly string HIDEN_LEVEL_STAGE4 = "hls4";
	public static readonly string HIDEN_LEVEL_STAGE5 = "hls5";
	
	public static readonly string UNLOCK_STAGE_TAG = "unlockstagetag";
	public static readonly string UNLOCK_LEVEL_TAG = "unlocklvltag";
	
	public static readonly string STAGE_PAYED_TAG = "stageunlockertag";

	public static readonly int CURRENCY_BUY_FULLSTAR_COST = 3;
	public static readonly int CURRENCY_FINISHLEVEL_REWARD_ONESTAR = 2;
	public static readonly int CURRENCY_FINISHLEVEL_REWARD_TWOSTAR = 2;
	public static readonly int CURRENCY_FINISHLEVEL_REWARD_THREESTAR = 2;
	public static readonly int CURRENCY_LEVELFAIL_PUNISH = 2;
	public static readonly int CURRENCY_BUY_STAGE2_COST = 10;
	public static readonly int CURRENCY_BUY_STAGE3_COST = 15;
	public static readonly int CURRENCY_BUY_STAGE4_COST = 20;
	public static readonly int CURRENCY_BUY_STAGE5_COST = 30;

	/// <summary>
	/// The identity quaternion: spawned objects start unturned.
	/// </summary>
	public static readonly Quaternion mRotation = Quaternion.identity;
	public static readonly Vector3 mInitPosition = new Vector3(0, 0, 0);

	public static readonly float CUBE_STAND_HIGHY = 3.1f;
	public static readonly float CUBE_LIED_LOWY = 2.6f;
	
	public static readonly float FLOORY_NORMAL = 2f;
	public static readonly float FLOORY_THIN = 2.05f;

	
	/// <summary>
	/// LevelItemClick ignores level clicks while this is true.
	/// </summary>
	public static bool mIsDialogShow = false;
	
	public static bool mIsFreeVersion = true;

	public static readonly string CURRENTVERSION = "Ver 1.0";
}

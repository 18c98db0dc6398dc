using UnityEngine;

/// <summary>
/// Stage select screen. mUnlockStage is the furthest unlocked stage, 1 until this screen loads it.
/// </summary>
public class StageManager : MonoBehaviour {
	public static int mUnlockStage = 1;

	// Use this for initialization
	void Start () {
		mUnlockStage = PlayerPrefs.GetInt(GlobalParams.UNLOCK_STAGE_TAG, 1);
	}
}

/*
 * Drives one level button whose object name is its level number. setReadyPosition sets it up: it
 * loads the star picture, sets a target position and decides whether the level is locked.
 * FixedUpdate then slides the button in, and clicks are ignored until it arrives. A click opens
 * the game scene, or the instruction scene first on a first play.
 */
using UnityEngine;

public class LevelItemClick : MonoBehaviour {

	private bool isActive;
	private int mLevelNum;
	private int mStars;
	
	private static readonly Vector3 lockPos = new Vector3(0, 0, -1);
	private static readonly int lockPix = 50;
	
	private Vector3 readyPosition;
	/// <summary>
	/// This starts true so an unplaced button does not move; setReadyPosition clears it and
	/// FixedUpdate sets it again on arrival.
	/// </summary>
	private bool isInitialed = true;
	
	private UITexture star;
	
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	void Initialize()
	{
		GetLevelNumber();
		mStars = Helper.GetLevelStar(GameManager.mStageNumber, mLevelNum);
		//星星文字初始化
        GetComponentInChildren<UILabel>().text = mLevelNum.ToString();
        //底图设置
        star = GetComponentInChildren<UITexture>();
        if (star != null)
        {
            switch (mStars)
            {
                case 0:
                    star.mainTexture = (Texture2D)Resources.Load("drawable/star_b_0");
                    break;
                case 1:
                    star.mainTexture = (Texture2D)Resources.Load("drawable/star_b_1");
                    break;
                case 2:
                    star.mainTexture = (Texture2D)Resources.Load("drawable/star_b_2");
				    break;
                case 3:
                    star.mainTexture = (Texture2D)Resources.Load("drawable/star_b_3");
				    break;
                default:
                    star.mainTexture = (Texture2D)Resources.Load("drawable/star_b_0");
				    break;
            }
			
        }
	}
	
	private void GetLevelNumber()
	{
		mLevelNum = int.Parse(gameObject.name);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(!isInitialed)
		{
			if(Vector3.Distance(transform.localPosition, readyPosition) < 0.1f)
			{
				isInitialed = true;
				GetComponent<UIButtonOffset>().UpdateTransform(transform);
			} else {
				// Each fixed step covers 30% of the remaining distance, so a gap of 10 units
				// becomes 7, then 4.9 and so on. Below 0.1 the movement stops and UIButtonOffset
				// is given the resting transform.
				transform.localPosition = Vector3.Lerp(transform.localPosition, readyPosition, 0.3f);
			}
		}
		
	}
	
	private void SetActive(){
		if(mLevelNum == 0)
		{
			GetLevelNumber();
		}
		//如果是当前场景
        if (GameManager.mStageNumber == StageManager.mUnlockStage)
        {
            //关卡比解锁关卡大，就是不可解锁的关卡；第一关永远都是解锁的
			if(mLevelNum > LevelManager.mUnlockLevel && mLevelNum > 1){
				isActive = false;
                star.mainTexture = (Texture2D)Resources.Load("drawable/lock");
				star.width = lockPix;
				star.height = lockPix;
				star.transform.localPosition = lockPos;
			} else {
				isActive = true;
			}
        }
		//其他场景全部解锁
		else {
			isActive = true;
		}
		
        GetComponent<UIButton>().enabled = isActive;
	}
	
	private void OnClick(){
		if(GlobalParams.mIsDialogShow || !isInitialed)
		{
			return;
		}
		
		if(isActive){
			//如果是第一次点关卡
			if(PlayerPrefs.GetInt(GlobalParams.UNLOCK_STAGE_TAG, 1) == 1&&LevelManager.mUnlockLevel == 1)
			{
				GameManager.mLevelNumber = mLevelNum;
				HelpManager.mPreviousSceneNumber = GlobalParams.GAME_SCENE_TAG;
				Application.LoadLevel(GlobalParams.INSTRUCTION_SCENE_TAG);
			}
			else
			{
				GameManager.mLevelNumber = mLevelNum;
				Application.LoadLevel(GlobalParams.GAME_SCENE_TAG);
			}
		}
	}
	
	public void setReadyPosition(Vector3 pPosition)
	{
		// Initialize must run before SetActive, which writes to the star texture that Initialize
		// looks up.
		Initialize();
		readyPosition = pPosition;
		isInitialed = false;
		SetActive();
	}
}

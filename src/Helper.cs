/*
 * Static helpers used across scenes. They keep ad, star, hidden-level, rating and paid-stage state
 * in PlayerPrefs under keys from GlobalParams, and they forward ad, game-event and purchase
 * requests to an Android Java plugin. The plugin object is created lazily on first use and cached
 * in static fields, and every call to it is guarded so that it does nothing on other platforms.
 * Star writes drive unlocking: a three-star SetLevelStar checks the stage, which can append hidden
 * level numbers to a per-stage string that CheckHiddenLevelOpened later searches.
 */
using UnityEngine;

public class Helper : MonoBehaviour {
    
    private static AndroidJavaObject currentActivity;
    private static AndroidJavaClass tapjoyConnect;
    private static AndroidJavaObject mAndroidPlugin;
    /// <summary>
    /// This is the Java class whose static method named by INSTANCE_NAME returns the plugin object;
    /// both are used only by the lazy properties below.
    /// </summary>
    private static string PROXY_CLASS_NAME = "com.volcano.smartcube.UnityAddon";
	private static string INSTANCE_NAME = "getUnityAddonInstance";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	
	//广告开关设置
	//为真显示广告
	//false不显示
	public static bool getAdSwitcher()
	{
		// A missing key reads as 0, so ads show until setAdSwitcher(false) stores 1.
		if(PlayerPrefs.GetInt(GlobalParams.ADSWITCHER_TAG, 0) == 0)
		{
			return true;
		}
		return false;
	}

	public static void setAdSwitcher(bool pValue)
	{
		int vValue = 0;
		if(pValue)
		{
			vValue = 0;
		}
		else
		{
			vValue = 1;
		}
		PlayerPrefs.SetInt(GlobalParams.ADSWITCHER_TAG, vValue);
	}
	
	//根据宝石的数量来判断开启关闭广告
	public static void UpdateAdSwitcher()
	{
		// For example, with 150 crystals the switch is forced on, and with 200 or more it is
		// forced off; it is written only when the stored value differs.
		if(GlobalParams.CURRENT_CRYSTAL < GlobalParams.DISABLEAD_CRYSTAL_STANDARD)
		{
			if(!getAdSwitcher())
			{
				setAdSwitcher(true);
			}
		}
		else
		{
			if(getAdSwitcher())
			{
				setAdSwitcher(false);
			}
		}
	}
	
	//关卡通关检查
    private static bool CheckStageAllStar(int pStage)
    {
        // Only levels 1 to 14 (MAX_LEVEL_NUMBER - 2) count, so the two hidden levels need not be
        // played for a stage to be perfect.
        for (int i = 1; i <= GlobalParams.MAX_LEVEL_NUMBER - 2; i++)
        {
            if (GetLevelStar(pStage, i) != 3)
            {
                return false;
            }
        }
        return true;
    }
	
	//游戏通关检查
    private static bool CheckAllStar()
    {
        for (int i = 1; i <= GlobalParams.MAX_STAGE_NUMBER; i++)
        {
            if (!CheckStageAllStar(i))
            {
                return false;
            }
        }
        return true;
    }
	
	//游戏关卡得分
    public static int GetTotalStarCount()
    {
        int vTotalStar = 0;
        for (int i = 1; i <= GlobalParams.MAX_STAGE_NUMBER; i++)
        {
            // This sums levels 1 to 17 for each of the five stages, 85 reads in all; keys never
            // written read as 0 stars.
            for (int j = 1; j <= GlobalParams.MAX_LEVEL_NUMBER + 1; j++)
            {
                vTotalStar += GetLevelStar(i, j);
            }
        }
		
        return vTotalStar;
    }
	
	//特定场景关卡得分
   public static int GetStageStarCount(int pStage)
    {
        int vStarCount = 0;
        // This includes the stage's hidden levels 15 and 16.
        for (int i = 1; i <= GlobalParams.MAX_LEVEL_NUMBER; i++)
        {
            vStarCount += GetLevelStar(pStage, i);
        }
        return vStarCount;
    }

	
	//获取关卡分数
    public static int GetLevelStar(int pStage, int pLevel)
    {
        return PlayerPrefs.GetInt(GlobalParams.LEVELSTARS_TAG + pStage + "-" + pLevel, 0);
    }
	
	//设置一个关卡得分
    public static void SetLevelStar(int pStage, int pLevel, int pValue)
    {
        PlayerPrefs.SetInt(GlobalParams.LEVELSTARS_TAG + pStage + "-" + pLevel, pValue);
        // Only a three-star result can complete a stage, so lower scores skip the unlock check.
        if (pValue == 3)
        {
            UpdateAllStars(pStage);
        }
    }
	
	//检查隐藏关卡是否是可以显示的
    public static bool CheckHiddenLevelOpened(int pStageNum, int pLvlNum)
    {
        string vHideInfo = GetHideLevelInfo(pStageNum);

        if (string.IsNullOrEmpty(vHideInfo))
            return false;

        // 是否有某个数字字符串

        if (vHideInfo.Contains(pLvlNum.ToString()))
            return true;

        return false;
    }

    public static bool SetHiddenLevelVisiable(int pStageNum, int pLvlNum)
    {
        string vHideInfo = GetHideLevelInfo(pStageNum);

        if (string.IsNullOrEmpty(vHideInfo))
        {
            SetHideLevelInfo(pStageNum, pLvlNum.ToString());
            return true;
        }
        else
        {
            if (!vHideInfo.Contains(pLvlNum.ToString()))
            {
                // New numbers are appended with no separator, so after levels 15 and 16 the string
                // reads "1516"; a number already present leaves it unchanged and the method
                // returns false.
                SetHideLevelInfo(pStageNum, vHideInfo + pLvlNum.ToString());
                return true;
            }
        }
        return false;
    }
	
	
	//所有都是3星就对应解锁隐藏关卡
    private static void UpdateAllStars(int pStage)
    {
        if (CheckStageAllStar(pStage))
        {
            // A perfect stage opens its own level 15; only when all five stages are perfect is
            // level 16 added to every stage.
            SetHiddenLevelVisiable(pStage, GlobalParams.MAX_LEVEL_NUMBER - 1);
            if (CheckAllStar())
            {
                for (int i = 1; i <= GlobalParams.MAX_STAGE_NUMBER; i++)
                {
                    SetHiddenLevelVisiable(i, GlobalParams.MAX_LEVEL_NUMBER);
                }

            }
        }
    }

    private static void SetHideLevelInfo(int pStageNum, string pInfo)
    {
        switch (pStageNum)
        {
            case 1:
                PlayerPrefs.SetString(GlobalParams.HIDEN_LEVEL_STAGE1, pInfo);
                break;
            case 2:
                PlayerPrefs.SetString(GlobalParams.HIDEN_LEVEL_STAGE2, pInfo);
                break;
            case 3:
                PlayerPrefs.SetString(GlobalParams.HIDEN_LEVEL_STAGE3, pInfo);
                break;
            case 4:
                PlayerPrefs.SetString(GlobalParams.HIDEN_LEVEL_STAGE4, pInfo);
                break;
            case 5:
                PlayerPrefs.SetString(GlobalParams.HIDEN_LEVEL_STAGE5, pInfo);
                break;
        }
    }

    private static string GetHideLevelInfo(int pStageNum)
    {
        string vInfo = string.Empty;
        switch (pStageNum)
        {
            case 1:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE1, string.Empty);
                break;
            case 2:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE2, string.Empty);
                break;
            case 3:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE3, string.Empty);
                break;
            case 4:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE4, string.Empty);
                break;
            case 5:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE5, string.Empty);
                break;
            // Any stage number outside 1 to 5 reads stage 1's string, while SetHideLevelInfo
            // stores nothing for such numbers.
            default:
                vInfo = PlayerPrefs.GetString(GlobalParams.HIDEN_LEVEL_STAGE1, string.Empty);
                break;
        }
        return vInfo;
    }
	
	//获取评分次数
	public static int GetRateNoteCount()
	{
		return PlayerPrefs.GetInt(GlobalParams.RATENOTECOUNT_TAG, 0);
	}
	
	//评分次数增加
	public static void AddRateNoteCount()
	{
		// This reads the counter, adds one and writes it back, starting from 0 when the key is
		// absent.
		int vCount = GetRateNoteCount() + 1;
		PlayerPrefs.SetInt(GlobalParams.RATENOTECOUNT_TAG, vCount);
	}
	
	
	private static AndroidJavaClass TapjoyConnect {
        get {
            // The first access builds the Java proxy class and also stores the current Unity
            // activity in the static field; later accesses reuse both.
            if (tapjoyConnect == null)
            { 
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
                tapjoyConnect = new AndroidJavaClass(PROXY_CLASS_NAME);
            }
            return tapjoyConnect;
        }
    }
	
	private static AndroidJavaObject AndroidPluginInstance {
		get {
			if (mAndroidPlugin == null)
			{
				// This asks the proxy class's static factory for the plugin object once and caches
				// it for all later calls.
				mAndroidPlugin = TapjoyConnect.CallStatic<AndroidJavaObject>(INSTANCE_NAME);
			}
			return mAndroidPlugin;
		}	
	}
	
	#region bannerAds
	
    public static void InitializeBannerAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (AndroidPluginInstance != null)
            {
				Debug.Log("AndroidPluginInstance Not Null");
			}
			else
			{
				Debug.Log("AndroidPluginInstance Is Null");
			}
			
			// This sends loadBanner with argument 0 after logging whether the plugin object was
			// obtained.
			AndroidPluginInstance.Call("loadBanner",0);
        }
    }
	
	public static void ShowBannerAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("showBanner");
        }
    }
	
	public static void HideBannerAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("hideBanner");
        }
    }
	
		
	public static void GameStart()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("gameStart");
        }
    }
	
	public static void GameFinished(bool iswin)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The win flag is passed to the plugin as a Java boolean argument.
            AndroidPluginInstance.Call("gameFinished",iswin);
        }	
    }
	
	public static void MoreGames()
    {
		print("moregames");
		if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("moreGames");
        }	
    }

	public static void RateMyApp()
	{
		string vMarketUrl = string.Empty;
		// The free-version flag picks which store listing opens; BuyFullVersion always opens the
		// paid listing.
		if(GlobalParams.mIsFreeVersion)
		{
			vMarketUrl = "https://play.google.com/store/apps/details?id=com.volcano.smartbolxfree";
		}
		else
		{
			vMarketUrl = "https://play.google.com/store/apps/details?id=com.volcano.smartbolx";
		}
		Application.OpenURL(vMarketUrl);
	}

	public static void OpenOffer()
	{
		if (GlobalParams.mIsChinese)
		{
			OpenCNOffer();
		}
		else 
		{
			OpenOSOffer();
		}
	}
	
	public static void OpenCNOffer()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
        }
	}
	
	private static void OpenOSOffer()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
        }
	}
    #endregion
    // Start of TapjoyConnect Methods
    
    #region InterstitialAds

    public static void InitializeAds()
    {
    }

    public static void InitializeSplashAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("initSplashAd");
        }
    }
	

    public static void ShowSplashAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("showSplashAd");
        }
    }

    #endregion
    #region in-app-billing
	
	public static void BuyFullVersion()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.volcano.smartbolx");
	}
    
    public static void GoogleInAppBilling()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidPluginInstance.Call("BuyCrystal");
        }
    }

    #endregion
    #region private Methods

    /// <summary>
    /// 
    /// Call Java methods 
    /// </summary>
    private static void InvokeMethod(string pMethodName)
    {
        try
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // The one name handled specially expects an int back and appends it to the
            // crystalLabel text; any other name is called with no result. Every exception,
            // including a missing label, is swallowed.
            if (pMethodName == "OpenCNOffer")
            {
                int vIsHaveOffer = currentActivity.Call<int>(pMethodName);
                UILabel vLabel = GameObject.Find("crystalLabel").GetComponent<UILabel>();
                vLabel.text += "\nCNOffer invoked with value: " + vIsHaveOffer;
            }
            else
            {
                currentActivity.Call(pMethodName);
            }
        }
        catch (System.Exception)
        {
        }
    }

    #endregion

    // End of TapjoyConnect Methods

    public static void UpdateStarDisplay(int pValue)
    {
        try
        {
            // This looks up the label object by name on each call; if the object or its
            // CrystalLabel is missing, the exception is caught and the display stays as it was.
            GameObject vScoreLabel = GameObject.Find("crystal_Label");
            vScoreLabel.GetComponent<CrystalLabel>().UpdateCurrency(pValue.ToString());
        }
        catch (System.Exception)
        {
        }

    }

    //判断场景是否解锁了
    public static bool StageIsPayed(int pStage)
    {
        // The paid-stage record is a string of stage digits that defaults to "1", so stage 1
        // counts as paid before anything is stored; stage 3 counts once the string contains "3".
        string vPayedStage = PlayerPrefs.GetString(GlobalParams.STAGE_PAYED_TAG, "1");
        if(vPayedStage.Contains(pStage.ToString()))
        {
            return true;
        }
        return false;      
    }
	
	public void InitializeGameService(){	
	}
	
	public void OpenAchievement()
	{
	}
	
	public void OpenLeaderBoard()
	{
	}
	
	public void UnlockAchievement(string pAchievementID)
	{
	}
	
	public void UploadScoreToLeaderBoard(string pLeaderBoardID, long pScore)
	{
	}
}

/*
 * Runs one level of the game scene. Start picks the stage's background, music and random weather,
 * then reads the level file into FloorCreator objects. It builds every floor, spawns the player
 * cube over the landing zone and restores the saved camera sliders. Stage and level numbers are
 * static, so they survive the scene reloads that ReloadGame and Next perform, which then load the
 * next level. Update and FixedUpdate open and close the camera sliders and pause the cube
 * meanwhile; GameFinish rates the result in stars and records progress in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so these keep their values across scene loads; Start treats 0 as 1.
    /// </summary>
    public static int mStageNumber = 1;
    public static int mLevelNumber = 1;
    /// <summary>
    /// Reset to 0 by LoadLevel and compared with mMinStep, the level file's minstep, to award
    /// stars.
    /// </summary>
    public static int mStepCount;
    public static int mMinStep;
    public GameObject mBloxObj;
    public GameObject mFloorNormal;
    public GameObject mFloorDestination;
    public GameObject mFloorWood;
    public GameObject mFloorIce;
    public GameObject mFloorWoodCrack;
    public GameObject mFloorIceCrack;
    
    private List<FloorCreator> mFloorList;//all floor
    /// <summary>
    /// Cell of the type "4" floor where the cube spawns; it stays zero if the level has no such
    /// floor.
    /// </summary>
    private Vector3 mLZPosition;
    private UITexture mBackground;//background
    private SmoothFollow mSmoothFollow;

    //slider show
    private UISlider mSliderHorizontal;
    private UISlider mSliderVertical;
    /// <summary>
    /// Local positions the two sliders ease between: the horizontal one travels from x 100 to -610,
    /// the vertical one from y -400 to 45.
    /// </summary>
    private readonly Vector3 vhide = new Vector3(-20f, -400f, 0f);
    private readonly Vector3 vshow = new Vector3(-20, 45, 0);
    private readonly Vector3 hhide = new Vector3(100f, 20f, 0f);
    private readonly Vector3 hshow = new Vector3(-610, 20, 0);
    /// <summary>
    /// True while the sliders are shown or sliding in; isSliderMove is true while a slide is still
    /// running.
    /// </summary>
    public static bool isSliderShow = false;
    private bool isSliderMove = false;

    private bool isGameFinished = false;
    private GameObject currentWeather;
    private CubeBehaviour cube;
    /// <summary>
    /// Every floor is read in at height 2, and FloorCreator lowers the thin types.
    /// </summary>
    private readonly int FloorY = 2;
    /// <summary>
    /// Camera height range for the vertical slider; defaultHeight 4 is what the default slider
    /// value 0.1 maps to.
    /// </summary>
    private static readonly int minHeight = 3;
    private static readonly int maxHeight = 18;
    private static readonly int defaultHeight = 4;
    private static readonly int maxRotation = 360;
    /// <summary>
    /// Camera yaw in degrees, kept static; 45 equals 360 times the default horizontal value 0.125.
    /// </summary>
    public static int currentRotation = 45;
    private AudioSource bgmAS;
    void Start()
    {
        bgmAS = gameObject.AddComponent<AudioSource>();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        mSmoothFollow = camera.GetComponent<SmoothFollow>();
        mSliderHorizontal = GameObject.Find("Slider - Horizontal").GetComponent<UISlider>();
	    mSliderVertical = GameObject.Find("Slider - Vertical").GetComponent<UISlider>();
        mFloorList = new List<FloorCreator>();
        mBackground = GameObject.Find("bg_Texture").GetComponent<UITexture>();
        // Zero means no stage was chosen yet, so the first one is used.
        if (mStageNumber == 0)
        {
            mStageNumber = 1;
        }
        if (mLevelNumber == 0)
        {
            mLevelNumber = 1;
        }
        
        // LoadEnvironment must come first, because it fills bgmAS.clip for the play call below.
        // LoadLevel must run before any settings toggle, because it sets cube.
        LoadEnvironment();
        LoadLevel();

        ApplySliderSetting();
        if (bgmAS != null && bgmAS.clip != null)
        {
            bgmAS.Play();
        }
        Helper.GameStart();
        Helper.InitializeSplashAd();
        Helper.HideBannerAds();
    }

    void Update()
    {
        // Input is read once a frame: a key let go or a touch begun lasts one frame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Exit();
        }
        //if in setting mode and no sliding, check setting condition
        else if (isSliderShow && !isSliderMove)
        {
            // A single new touch outside both slider areas closes the settings; touches inside
            // them are left to the sliders.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (isTouchInSlideSettingScope(Input.GetTouch(0).position))
                    {
                    }
                    else
                    {
                        if (isSliderShow)
                        {
                            OnSettingButton();
                        }
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isSliderMove)
        {
            if (isSliderShow)
            {
                // Fades the horizontal slider's sprites with its travel. Alpha is x divided by
                // -610, so about -0.16 at x 100 and 1 at the shown spot.
                UISprite[] sprites = mSliderHorizontal.GetComponents<UISprite>();
                foreach (UISprite s in sprites)
                {
                    Color colorBG = s.renderer.material.color;
                    colorBG.a = mSliderHorizontal.transform.localPosition.x / hshow.x; 
                    s.renderer.material.color = colorBG;
                }
                
                mSliderHorizontal.transform.localPosition = Vector3.Lerp(mSliderHorizontal.transform.localPosition, hshow, 0.3f);
                mSliderVertical.transform.localPosition = Vector3.Lerp(mSliderVertical.transform.localPosition, vshow, 0.3f);
                // The slide-in ends once both offsets from the shown positions are under 0.1.
                if ((mSliderHorizontal.transform.localPosition.x - hshow.x < 0.1f))
                {
                    if ((mSliderVertical.transform.localPosition.y - vshow.y < 0.1f))
                    {
                        isSliderMove = false;
                    }
                }
                
            }
            else
            {
                
                mSliderHorizontal.transform.localPosition = Vector3.Lerp(mSliderHorizontal.transform.localPosition, hhide, 0.3f);
                mSliderVertical.transform.localPosition = Vector3.Lerp(mSliderVertical.transform.localPosition, vhide, 0.3f);
                if ((mSliderHorizontal.transform.localPosition.x - hhide.x < 0.1f))
                {
                    if((mSliderVertical.transform.localPosition.y - vhide.y < 0.1f))
                    {
                        // When the slide-out ends, the chosen values are saved and the cube,
                        // paused by OnSettingButton, may move again.
                        isSliderMove = false;
                        SaveSliderSetting();
                        cube.isAlive = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns true if the touch lies in either slider's area; the print calls only log.
    /// </summary>
    private bool isTouchInSlideSettingScope(Vector2 position)
    {
        print("Touch Position: " + position.x + " " + position.y);
        if (isInHSettingScope(position) || isInVSettingScope(position))
        {
            return true;
        }
        return false;
    }
    private bool isInHSettingScope(Vector2 position)
    {
        print("Horizontal Position: " + mSliderHorizontal.transform.localPosition.x + " " + mSliderHorizontal.transform.localPosition.y);
        // Compares screen pixels with the slider's local position plus fixed offsets. With the
        // slider at (-610, 20), a touch counts when x is at least 390 and y at most 120.
        if (position.y > mSliderHorizontal.transform.localPosition.y + 100)
        {
            return false;
        }
        if (position.x < mSliderHorizontal.transform.localPosition.x + 1000)
        {
            return false;
        }
        print("Horizontal return true");
        return true;
    }
    private bool isInVSettingScope(Vector2 position)
    {
        print("Vertical Position: " + mSliderVertical.transform.localPosition.x + " " + mSliderVertical.transform.localPosition.y);
        // With the slider at (-20, 45), a touch counts when x is at least 1680 and y at most 945.
        if (position.y > mSliderVertical.transform.localPosition.y + 900)
        {
            return false;
        }
        if (position.x < mSliderVertical.transform.localPosition.x + 1700)
        {
            return false;
        }
        print("Vertical return true");
        return true;
    }


    private void LoadLevel()
    {
        // For example, stage 2, level 7 loads "Levels/2-7"; if the asset is missing, LevelXML is
        // null and the parse below throws.
        string LevelPath = "Levels/" + mStageNumber + "-" + mLevelNumber;
        TextAsset LevelXML = (TextAsset)Resources.Load(LevelPath);
        XmlDocument xdoc = new XmlDocument();
        // With no resolver, external entities and DTDs in the level text are not fetched.
        xdoc.XmlResolver = null;
        xdoc.LoadXml(LevelXML.text.Trim());
        XmlNode xLevel=xdoc.SelectSingleNode("Level");
        // minstep is read from the root Level element; a bad value leaves mMinStep at 0.
        int.TryParse(xLevel.Attributes["minstep"].Value,out mMinStep);
        XmlNodeList xlist = xdoc.SelectNodes("Level/Floor");
        
        if (xlist != null)
        {
            foreach (XmlNode xn in xlist)
            {
                string type = xn.Attributes["type"].Value;
                // position is "x-z" in grid cells, and int.Parse throws on anything else.
                string[] position = xn.Attributes["position"].Value.Split('-');
                Vector3 floorPosition = new Vector3(int.Parse(position[0]), FloorY, int.Parse(position[1]));
                FloorType theType = FloorType.Normal;
                // Type codes "0" to "9" map to FloorType; any other code is skipped and no floor
                // is made.
                if (type == "0")
                {
                    theType = FloorType.Normal;
                    mFloorList.Add(new FloorCreator(floorPosition, theType));
                }
                else if (type == "1")
                {
                    theType = FloorType.Disposable;
                    mFloorList.Add(new FloorCreator(floorPosition, theType));
                }
                else if (type == "2")
                {
                    theType = FloorType.Destination;
                    mFloorList.Add(new FloorCreator(floorPosition, theType));
                }
                else if (type == "3")
                {
                    theType = FloorType.Weak;
                    mFloorList.Add(new FloorCreator(floorPosition, theType));
                }
                else if (type == "4")
                {
                    theType = FloorType.LandingZone;
                    mLZPosition = floorPosition;
                    mFloorList.Add(new FloorCreator(floorPosition, theType));
                    
                }
                else if (type == "5")
                {
                    theType = FloorType.Transport;
                    // Types 5 to 7 need both id and targetposition attributes; a missing one
                    // throws when .Value is read.
                    mFloorList.Add(new TargetableFloor(floorPosition, theType, xn.Attributes["id"].Value, xn.Attributes["targetposition"].Value));
                }
                else if (type == "6")
                {
                    theType = FloorType.Trigger;
                    mFloorList.Add(new TargetableFloor(floorPosition, theType, xn.Attributes["id"].Value, xn.Attributes["targetposition"].Value));
                }
                else if (type == "7")
                {
                    theType = FloorType.XTrigger;
                    mFloorList.Add(new TargetableFloor(floorPosition, theType, xn.Attributes["id"].Value, xn.Attributes["targetposition"].Value));
                }
                else if (type == "8")
                {
                    theType = FloorType.MoveFloor;
                    // Moving floors carry only a target, and their ID stays null.
                    mFloorList.Add(new TargetableFloor(floorPosition, theType, null, xn.Attributes["targetposition"].Value));
                }
                else if (type == "9")
                {
                    theType = FloorType.Mystery;
                    // Type 9 takes an id but no target.
                    mFloorList.Add(new FloorCreator(floorPosition, theType,xn.Attributes["id"].Value));
                }
            }
        }
        // Floors are built only after the whole file is read; the cube is placed after them.
        foreach (FloorCreator f in mFloorList)
        {
            f.Create();
        }
        CreateBlox(mLZPosition);
        mStepCount = 0;
    }
    private void LoadEnvironment()
    {
        string musicPath = "BGM/spring";
        string weatherPath = string.Empty;
        // Stages 1 to 5 each have their own background and music; any other number falls back to
        // spring.
        switch (mStageNumber)
        {
            case 1:
                mBackground.mainTexture = Resources.Load("drawable/spring") as Texture2D;
                musicPath = "BGM/spring";
                break;
            case 2:
                mBackground.mainTexture = Resources.Load("drawable/summer") as Texture2D;
                musicPath = "BGM/summer";
                break;
            case 3:
                mBackground.mainTexture = Resources.Load("drawable/autumn") as Texture2D;
                musicPath = "BGM/autumn";
                break;
            case 4:
                mBackground.mainTexture = Resources.Load("drawable/winter") as Texture2D;
                musicPath = "BGM/winter";
                break;
            case 5:
                mBackground.mainTexture = Resources.Load("drawable/outspace") as Texture2D;
                musicPath = "BGM/outspace";
                break;
            default:
                mBackground.mainTexture = Resources.Load("drawable/spring") as Texture2D;
                musicPath = "BGM/spring";
                weatherPath = string.Empty;
                break;
        }
        // Stretches the background to the full screen size in pixels.
        mBackground.height = Screen.height;
        mBackground.width = Screen.width;
        bgmAS.clip = Resources.Load(musicPath) as AudioClip;
        bgmAS.loop = true;
        // Runs last because a rainy day replaces the music clip set above.
        LoadWeather();
        
    }

    private void LoadWeather()
    {
        currentWeather = null;
        if (mStageNumber == GlobalParams.SUMMER_STAGETAG)//in summer there is no weather
        {
            return;
        }
        // seed falls in 0..99, so each percentage constant is a chance out of 100.
        int seed = Random.Range(0,100);
        // Stages matching none of these tags get no weather.
        if (mStageNumber == GlobalParams.SPRING_STAGETAG || mStageNumber == GlobalParams.AUTUMN_STAGETAG)//rain in sping and autumn
        {
            if (seed < GlobalParams.RAINDAY_PERCENTAGE)
            {
                currentWeather = Instantiate(Resources.Load("Rain/Prefabs/Rain")) as GameObject;
                bgmAS.clip = Resources.Load("BGM/rain") as AudioClip;
                bgmAS.loop = true;
            }
        }
        else if (mStageNumber == GlobalParams.WINTER_STAGETAG) //snow in winter
        {
            if (seed < GlobalParams.SNOWDAY_PERCENTAGE)
            {
                string snowPath = string.Empty;
                // Levels below 13 get fast or fluffy snow; later levels can also get a blizzard.
                if (mLevelNumber < 13)
                {
                    seed = Random.Range(0, 100);
                    if (seed < GlobalParams.SNOWDAY_PERCENTAGE)
                    {
                        snowPath="Snow/FastSnow";
                    }
                    else
                    {
                        snowPath="Snow/FluffySnow";
                    }
                }
                else
                {
                    seed = Random.Range(0, 100);
                    // This roll gives three bands: below P is fast snow, above 2P is fluffy snow,
                    // and P to 2P is a blizzard. With P at 30 those are 0–29, 61–99 and 30–60.
                    if (seed < GlobalParams.SNOWDAY_PERCENTAGE)
                    {
                        snowPath = "Snow/FastSnow";
                    }
                    else if (seed > GlobalParams.SNOWDAY_PERCENTAGE+ GlobalParams.SNOWDAY_PERCENTAGE)
                    {
                        snowPath = "Snow/FluffySnow";
                    }
                    else
                    {
                        snowPath = "Snow/Blizzard";
                    }
                }
                currentWeather = Instantiate(Resources.Load(snowPath)) as GameObject;
            }
        }
    }
    private void CreateFloors()
    {
    }

    private void CreateBlox(Vector3 position)
    {
        // Drops the cube from height 20 over the landing zone, and the camera then follows it.
        position.y = 20;
        GameObject blox = Instantiate(mBloxObj, position, GlobalParams.mRotation) as GameObject;
        cube = blox.GetComponent<CubeBehaviour>();
        mSmoothFollow.target = blox.transform;
    }

    private void SetSmoothFollowHeight(int pvalue)
    {
        mSmoothFollow.height = pvalue;
    }
    private void SetCameraOrientation(int pvalue)
    {
        Quaternion mRotation = camera.transform.rotation;
        // Sets yaw only, with pitch and roll at zero, and records the angle in the static field.
        mRotation.eulerAngles = new Vector3(0, pvalue, 0);
        camera.transform.rotation = mRotation;
        GameManager.currentRotation = pvalue;
    }

    /// <summary>
    /// Camera Height Setting operation
    /// </summary>
    public void OnVerticalSliderChange()
    {
        if (mSliderVertical == null)
        {
            return;
        }
        // Maps 0..1 to 3..18 with truncation: the default 0.1 gives (int)1.5 + 3 = 4, and 1 gives
        // 18.
        int height = (int)((maxHeight - minHeight) * mSliderVertical.value) + minHeight;
        SetSmoothFollowHeight(height);
    }
    
    /// <summary>
    /// Camera Orientation operation
    /// </summary>
    public void OnHorizontalSliderChange()
    {
        if (mSliderHorizontal == null)
        {
            return;
        }
        // Maps 0..1 to 0..360 degrees; the default 0.125 gives 45.
        int angle = (int)(maxRotation * mSliderHorizontal.value);
        SetCameraOrientation(angle);
    }


    /// <summary>
    /// Setting button click
    /// </summary>
    private void OnSettingButton()
    {
        // The toggle is ignored while a dialog is shown or once the game has ended.
        if (GlobalParams.mIsDialogShow)
        {
            return;
        }
        if (isGameFinished)
        {
            return;
        }
        if (isSliderShow == false)
        {
            isSliderShow = true;
            // Opening pauses the cube at once. Closing only starts the slide-out, and FixedUpdate
            // re-enables the cube when it ends.
            cube.isAlive = false;
        }
        else
        {
            
            isSliderShow = false;
        }
        isSliderMove = true;
    }
    private void SaveSliderSetting()
    {
        PlayerPrefs.SetFloat(GlobalParams.SLIDERH_VALUE_TAG, mSliderHorizontal.value);
        PlayerPrefs.SetFloat(GlobalParams.SLIDERV_VALUE_TAG, mSliderVertical.value);
    }
    private void ApplySliderSetting()
    {
        // The defaults 0.125 and 0.1 apply when nothing has been saved yet.
        mSliderHorizontal.value = PlayerPrefs.GetFloat(GlobalParams.SLIDERH_VALUE_TAG, 0.125f);
        mSliderVertical.value = PlayerPrefs.GetFloat(GlobalParams.SLIDERV_VALUE_TAG, 0.1f);
    }
    public void SetMute(bool isMute)
    {
        
    }
    public void GameFinish(bool isSuccess)
    {
        if (currentWeather != null)
        {
            currentWeather.SetActive(false);
        }
        // Closes the sliders before isGameFinished is set, because OnSettingButton ignores calls
        // after that.
        if (isSliderShow)
        {
            OnSettingButton();
        }
        SaveSliderSetting();
        isGameFinished = true;
        Helper.GameFinished(isSuccess);
        DisplayMenu(isSuccess);
    }
    /// <summary>
    /// click exit button or trigger android backbutton
    /// </summary>
    public void Exit()
    {
        // Restores the system sleep timeout that Start turned off.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        SaveSliderSetting();
        Application.LoadLevel(GlobalParams.LEVEL_SCENE_TAG);
    }
    public void ReloadGame()
    {
        // Reloading this scene runs Start again, which loads whatever stage and level the static
        // numbers now hold.
        Application.LoadLevel(GlobalParams.GAME_SCENE_TAG);
    }
    public void Next()
    {

        // After the last level of a stage, play moves to level 1 of the next stage.
        mLevelNumber++;
        if (mLevelNumber > GlobalParams.MAX_LEVEL_NUMBER)
        {
            mStageNumber++;
            mLevelNumber = 1;
        }
        print("Next stage: " + mStageNumber + " level: " + mLevelNumber);
        ReloadGame();
    }
    public void DisplayAds()
    {
        Helper.ShowBannerAds();
        Helper.ShowSplashAd();
        print("display ads");
    }
    

    /// <summary>
    /// diplay menu when finished
    /// </summary>
    private void DisplayMenu(bool isSuccess)
    {
        UIPlayAnimation mUp = GameObject.Find("Panel - Main").GetComponent<UIPlayAnimation>();
        mUp.Play(true);
        UITexture star=GameObject.Find("star").GetComponent<UITexture>();
        UITexture finishtag = GameObject.Find("finishTagTexture").GetComponent<UITexture>();
        if (isSuccess)
        {
            
            finishtag.mainTexture=Resources.Load("drawable/stage_5")as Texture2D;
            // starlevel is only logged.
            float starlevel= (float)mStepCount / mMinStep;
            print("offvalue: " + starlevel);
            int finalStarValue=0;
            // Stars come from steps: at or under the minimum gives 3, under 1.5 times it gives 2,
            // anything else gives 1. With minstep 10, 10 steps give 3, 14 give 2 and 15 give 1.
            if(mStepCount<=mMinStep)
            {
                finalStarValue=3;
                star.mainTexture = Resources.Load("drawable/star_b_3") as Texture2D;
            }
            else if (mStepCount < mMinStep * 1.5f)
            {
                finalStarValue = 2;
                star.mainTexture = Resources.Load("drawable/star_b_2") as Texture2D;
            }
            else
            {
                finalStarValue = 1;
                star.mainTexture = Resources.Load("drawable/star_b_1") as Texture2D;
            }
            
            // Only a better result overwrites the stored stars.
            if (finalStarValue > Helper.GetLevelStar(mStageNumber, mLevelNumber))
            {
                Helper.SetLevelStar(mStageNumber, mLevelNumber, finalStarValue);
            }
            // Unlocking applies only while playing the furthest unlocked stage. There, Next is
            // hidden on the stage's last level, and clearing the furthest unlocked level unlocks
            // the one after it.
            if (mStageNumber == PlayerPrefs.GetInt(GlobalParams.UNLOCK_STAGE_TAG, 1))
            {
                if (mLevelNumber == GlobalParams.MAX_LEVEL_NUMBER)
                {
                    GameObject.Find("Button - Next").SetActive(false);
                }
                else if (mLevelNumber > GlobalParams.MAX_LEVEL_NUMBER)
                {
                    GameObject.Find("Button - Next").SetActive(false);
                }
                if (mLevelNumber >= PlayerPrefs.GetInt(GlobalParams.UNLOCK_LEVEL_TAG, 1))
                {
                    PlayerPrefs.SetInt(GlobalParams.UNLOCK_LEVEL_TAG, mLevelNumber + 1);
                }
            }
        }
        else
        {
            // A failed level shows zero stars and hides Next.
            star.mainTexture = Resources.Load("drawable/star_b_0") as Texture2D;
            finishtag.mainTexture = Resources.Load("drawable/stage_3") as Texture2D;
            GameObject.Find("Button - Next").SetActive(false);
        }
    }
}

/*
 * Sets up a level-select screen. On start it reads the unlocked level from saved preferences,
 * picks a background by the current stage number, and places each level button in rows. Escape and
 * the public navigation methods load other scenes, but return at once while a dialog is shown.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Static and set in Start from preferences, with 1 as the default when nothing is saved.
	/// </summary>
	public static int mUnlockLevel;
	private UITexture mBackground;

	// Use this for initialization
	void Start () {
		print("Resolution:" + Screen.width + "x" + Screen.height);
		mBackground = GameObject.Find("bg_Texture").GetComponent<UITexture>();
		mUnlockLevel = PlayerPrefs.GetInt(GlobalParams.UNLOCK_LEVEL_TAG, 1);
		print ("UnlockLevel: " + mUnlockLevel);
		Setbackground();

		int rowheight = 60;
		print("rowheight" + rowheight);
		int y = 0;//current row index
		int maxslot = 0;//the max number of slots of the current row
		int currentrowindex = 1;//the index of slot of the current row
		// This is half the gap between buttons: 60 * 1.2 = 72, so successive buttons in a row are
		// 144 apart.
		int prebuttonwidth = (int)(rowheight * 1.2f);
		Vector3 pos = Vector3.zero;
		// Each button is found by a GameObject named after its level number. Rows hold 4 - |y|
		// slots, starting at y = 3 with one slot, so the rows take 1, 2, 3, 4, 3, 2, 1 buttons.
		for(int i=1; i<=GlobalParams.MAX_LEVEL_NUMBER; i++){
			LevelItemClick currentlevelitem = GameObject.Find(i.ToString()).GetComponent<LevelItemClick>(); 
			if(i == 1){
				y = 3;//the first level in row 3
				maxslot = 4 - Mathf.Abs(y);
				currentlevelitem.setReadyPosition(new Vector3(0, y*rowheight, 0));
			}else{
				if(currentrowindex > maxslot){
					currentrowindex = 1;
					y = y - 1;
					maxslot = 4 - Mathf.Abs(y);
				}
				int x;
				// The first slot centres the row: with 4 slots x = -3 * 72 = -216, then -72, 72
				// and 216.
				if(currentrowindex == 1){
					x = -(maxslot - 1) * prebuttonwidth;
				}else{
					x = (int)pos.x + prebuttonwidth *2;
				}
				pos = new Vector3(x, y*rowheight, 0);
				currentlevelitem.setReadyPosition(pos);
			}
			currentrowindex++;
		}
		Helper.HideBannerAds();//Hide the banner ads
	}
	
	private void Setbackground(){
		// Stages 1 to 5 each have their own texture, and any other value falls back to autumn.
		switch(GameManager.mStageNumber){
		case 1:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/spring");
			break;
		case 2:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/summer");
			break;
		case 3:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/autumn");
			break;
		case 4:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/winter");
			break;
		case 5:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/outspace");
			break;
		default:
			mBackground.mainTexture = (Texture2D)Resources.Load("drawable/autumn");
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			BackToStage();
		}
	}

	public void BackToStage(){
		// Clears the screen to black before the scene load.
		if(GlobalParams.mIsDialogShow) return;
		GL.Clear(true, true, Color.black);
		Application.LoadLevel(GlobalParams.STAGE_SCENE_TAG);
	}

	public void GotoStore(){
		if(GlobalParams.mIsDialogShow) return;
		GL.Clear(true, true, Color.black);
		StoreManager.mPreviousSceneNumber = GlobalParams.LEVEL_SCENE_TAG;
		Application.LoadLevel(GlobalParams.STORE_SCENE_TAG);
	}

	public void GotoInstructions(){
		if(GlobalParams.mIsDialogShow) return;
		GL.Clear(true, true, Color.black);
		HelpManager.mPreviousSceneNumber = GlobalParams.LEVEL_SCENE_TAG;
		Application.LoadLevel(GlobalParams.INSTRUCTION_SCENE_TAG);
	}
}

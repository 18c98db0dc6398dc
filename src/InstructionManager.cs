using UnityEngine;

/// <summary>
/// Degrees per FixedUpdate step for the showcase spin.
/// </summary>
static class Constant
{
	public const float menuItemRotationSpeed = 1f;
}

/// <summary>
/// Tile showcase: spawns one prefab, spins it, points the follow camera at it and shows its
/// localized description.
/// </summary>
public class InstructionManager : MonoBehaviour {
	/// <summary>
	/// A camera control object.
	/// </summary>
	public Camera Camera3D;

	private GameObject mShowItem;
	
	/// <summary>
	/// Spawn point for the showcased item and the camera target.
	/// </summary>
	private static Vector3 mShowPosition = new Vector3(15, 0, 0);
	
	private SmoothFollow ShowCam;
	
	private UILocalize mInfoLabelLoc;
	
	// Use this for initialization
	void Start () {
		ShowCam = Camera3D.GetComponent<SmoothFollow>();
		mInfoLabelLoc = GameObject.Find("infoLabel").GetComponent<UILocalize>();
	}
	
	void FixedUpdate () {
		//自动旋转
		if(mShowItem != null)
		{
			mShowItem.transform.Rotate(0, Constant.menuItemRotationSpeed, 0);
		}
	}

	// Update is called once per frame, so a key let go is seen once.
	void Update () {
		// Escape is also the Android back key.
		if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.BackToWelcome();
        }
	}

   

    public void DisplayItem(int itemNumber)
    {
        GameObject item = null;

        switch(itemNumber)
        {
		case 0:
			item = (GameObject) Resources.Load("prefabs/floor");
			mInfoLabelLoc.key = "FND";
			break;
		case 1:
			item = (GameObject) Resources.Load("prefabs/destination");
			mInfoLabelLoc.key = "FDD";
			break;
		case 2:
			item = (GameObject) Resources.Load("prefabs/wood");
			mInfoLabelLoc.key = "FWD";
			break;
		case 3:
			item = (GameObject) Resources.Load("prefabs/wood_crack");
			mInfoLabelLoc.key = "FWCD";
			break;
		case 4:
			item = (GameObject) Resources.Load("prefabs/ice");
			mInfoLabelLoc.key = "FID";
			break;
		case 5:
			item = (GameObject) Resources.Load("prefabs/ice_crack");
			mInfoLabelLoc.key = "FICD";
			break;
		case 6:
			item = (GameObject)Resources.Load("prefabs/trigger");
			mInfoLabelLoc.key = "FTGD";
			break;
		case 7:
			item = (GameObject)Resources.Load("prefabs/xtrigger");
			mInfoLabelLoc.key = "FXTGD";
			break;
		case 8:
			item = (GameObject) Resources.Load("prefabs/transport");
			mInfoLabelLoc.key = "FTAD";
			break;
		case 9:
			item = (GameObject) Resources.Load("prefabs/movefloor");
			mInfoLabelLoc.key = "FMD";
			break;
		default:
			// Any number outside 0 to 9 shows the cube, whose behaviour is removed from the shown
			// copy below so it cannot be controlled, and keeps the previous label key.
			item = (GameObject) Resources.Load("prefabs/blox");
			break;
        }
		
		// The old item goes first so only one showcased item exists at a time. Destroy accepts
		// null on the first call.
		Destroy(mShowItem);
		mShowItem = Instantiate(item, mShowPosition, GlobalParams.mRotation) as GameObject;
		// The loaded prefab is an asset and cannot lose a component; the copy can. Tiles have no
		// CubeBehaviour, and Destroy ignores the null.
		Destroy(mShowItem.GetComponent<CubeBehaviour>());
		ShowCam.target = mShowItem.transform;
		mInfoLabelLoc.Localize();
    }

    public void BackToWelcome()
    {
        Application.LoadLevel(GlobalParams.WELCOME_SCENE_TAG);
    }
}

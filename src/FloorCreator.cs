/*
 * Holds one floor read from a level file and builds it in the scene. Create picks a prefab by
 * type, spawns it at a random point and names it after its grid cell. It then attaches a Floor
 * carrying the target position, type, ID and TargetPosition, and that Floor moves the tile into
 * place. TargetableFloor only adds a constructor and getters for the target string.
 */
using UnityEngine;

public class FloorCreator
{
    protected Vector3 mPosition;
    protected FloorType mType;
    protected string mTransportID;
    protected string mTargetTransportPosition;
    /// <summary>
    /// Leaves every field at its default; TargetableFloor uses it and sets the fields itself.
    /// </summary>
    public FloorCreator()
    { 
    
    }
    public FloorCreator(Vector3 position,FloorType pType)
    {
        mPosition=position;
        mType=pType;
    }
    /// <summary>
    /// The target string stays null here; this form is used for types that carry only an ID.
    /// </summary>
    public FloorCreator(Vector3 position, FloorType pType,string pID)
    {
        mPosition = position;
        mType = pType;
        mTransportID = pID;
    }
    public Vector3 Position
    {
        get { return mPosition; }
    }
    public FloorType Type
    {
        get { return mType; }
    }

    

    public void Create()
    {
        GameObject mFloorObj;
        if (mType == FloorType.Destination)
        {
            mFloorObj = Resources.Load("prefabs/destination") as GameObject;
        }
        else if (mType == FloorType.Disposable)
        {
            // Thin types sit lower, at FLOORY_THIN, and use ice art once the stage number is past
            // AUTUMN_STAGETAG, wood otherwise.
            mPosition.y = GlobalParams.FLOORY_THIN;
            if (GameManager.mStageNumber > GlobalParams.AUTUMN_STAGETAG)
            {
                mFloorObj = Resources.Load("prefabs/ice_crack") as GameObject;
            }
            else
            {
                mFloorObj = Resources.Load("prefabs/wood_crack") as GameObject;
            }
        }
        else if (mType == FloorType.Weak)
        {
            mPosition.y = GlobalParams.FLOORY_THIN;
            if (GameManager.mStageNumber > GlobalParams.AUTUMN_STAGETAG)
            {
                mFloorObj = Resources.Load("prefabs/ice") as GameObject;
            }
            else
            {
                mFloorObj = Resources.Load("prefabs/wood") as GameObject;
            }
        }
        else if (mType == FloorType.Transport)
        {
            
            mFloorObj = Resources.Load("prefabs/transport") as GameObject;
        }
        else if (mType == FloorType.Trigger)
        {
            mFloorObj = Resources.Load("prefabs/trigger") as GameObject;
        }
        else if (mType == FloorType.XTrigger)
        {
            mFloorObj = Resources.Load("prefabs/xtrigger") as GameObject;
        }
        else if (mType == FloorType.MoveFloor)
        {
            mFloorObj = Resources.Load("prefabs/movefloor") as GameObject;
        }
        else
        {
            mFloorObj = Resources.Load("prefabs/floor") as GameObject;
        }
        // Integer Random.Range excludes its upper bound, so spawn x and z fall in -30..29 and y in
        // -15..14. Floor.Start records this point as the one to fly back to.
        Vector3 tempInitPosition = new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-30, 30));
        GameObject FloorObj = UnityEngine.Object.Instantiate(mFloorObj, tempInitPosition, GlobalParams.mRotation) as GameObject;
        if (mType != FloorType.Destination)
        {
            // A name such as "3-5" lets RemoveBlocks triggers find the tile with GameObject.Find.
            // The destination keeps the default clone name.
            FloorObj.name = mPosition.x + "-" + mPosition.z;
        }
        // The fields are filled right after AddComponent, before the new Floor's Start runs, so
        // Start sees them set.
        Floor curFloor = FloorObj.AddComponent<Floor>();
        curFloor.mPosition = mPosition;
        curFloor.mType = mType;
        curFloor.ID = mTransportID;
        curFloor.TargetPosition = mTargetTransportPosition;
    }

}


public class TargetableFloor : FloorCreator
{
    public TargetableFloor(Vector3 position, FloorType pType ,string pID,string pTargetPosition)
    {
        mPosition = position;
        mType = pType;
        mTransportID = pID;
        mTargetTransportPosition = pTargetPosition;
    }
    public string TransportID
    {
        get { return mTransportID; }
    }
    public string TargetTransportPosition
    {
        get { return mTargetTransportPosition; }
    }

}

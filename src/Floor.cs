/*
 * Drives one placed floor tile at run time. A tile begins wherever it was spawned and glides
 * toward its grid spot mPosition each physics step. Once Destory is called, it glides back to that
 * spawn point and removes itself. Disposable tiles play a crumple sound when the Player lands and
 * break as the Player steps off. Trigger and XTrigger tiles run a one-shot action chosen by ID and
 * TargetPosition when TriggerInvoke is called.
 */
using UnityEngine;
public class Floor:MonoBehaviour
{
    public FloorType mType;
    public Vector3 mPosition;
    /// <summary>
    /// Spawn position captured in Start; it is the point a tile flies back to before it is
    /// destroyed.
    /// </summary>
    private Vector3 initPosition;
    private bool isLanding = false;
    public string ID;
    public string TargetPosition;
    public bool isTriggerActive = false;
    private bool isInposition = false;
    private bool isDestory = false;
    private readonly string PlayerTAG = "Player";
    private AudioSource mActiveSound;
    private void Start()
    {
        isLanding = false;
        isDestory = false;
        if (mType == FloorType.Disposable)
        {
            mActiveSound=gameObject.AddComponent<AudioSource>();
            mActiveSound.clip=Resources.Load("sound/Crumple") as AudioClip;
        }
        else if (mType == FloorType.MoveFloor)
        {
            // TargetPosition holds "x-z" for the move target. TryParse leaves 0 on a bad number,
            // and a string without '-' throws on index 1. For example, a tile at (3, y, 5) with
            // "3-2" shares x and has the larger z, so it turns 270; if neither x nor z matches,
            // rotation stays 0.
            string[] positionstring = TargetPosition.Split('-');
            int x, y;
            int.TryParse(positionstring[0], out x);
            int.TryParse(positionstring[1], out y);
            int rotation = 0;
            if (mPosition.x == x)
            {
                if (mPosition.z > y)
                {
                    rotation = 270;
                }
                else
                {
                    rotation = 90;
                }
            }
            else if (mPosition.z == y)
            {
                if (mPosition.x > x)
                {
                    rotation = 0;
                }
                else
                {
                    rotation = 180;
                }
            }
            transform.Rotate(0, rotation, 0);
        }
        initPosition = transform.position;
        InPosition();
    }
    private void InPosition()
    {
        isInposition = true;
    }
    private void FixedUpdate()
    {
        if (isInposition)
        {
            // Moves 10% of the remaining distance each step, so the tile slows near the target;
            // Unity's approximate Vector3 equality is what lets this end.
            transform.position = Vector3.Lerp(transform.position, mPosition, 0.1f);
            if (transform.position == mPosition)
            {
                isInposition = false;
            }
        }
        else if (isDestory)
        {
            // The return flight starts only after the arrival flight has ended, because that
            // branch is checked first.
            transform.position = Vector3.Lerp(transform.position, initPosition, 0.1f);
            if (transform.position == initPosition)
            {
                isDestory = false;
                Break();
            }
        }
    }
    public void Destory()
    {
        isDestory = true;
    }
    public void Break()
    {
        DestroyObject(gameObject);
    }
    private void OnTriggerEnter(Collider other)
    {
        if (mType == FloorType.Disposable)
        {
            if (other.tag == PlayerTAG) {
                // isLanding records that the Player touched down, so the exit handler below breaks
                // only a tile that was actually stood on.
                isLanding = true;
                mActiveSound.Play();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (mType == FloorType.Disposable)
        {
            if (isLanding)
            {
                if (other.tag == PlayerTAG)
                {
                    // The exiting Player object must carry a CubeBehaviour.
                    other.GetComponent<CubeBehaviour>().mFloorBrakeSound.Play();
                    Break();
                }
            }
        }
    }
    public void TriggerInvoke(CubeBehaviour mcube)
    {

        // isTriggerActive makes the action one-shot, so any later call does nothing.
        if ((!isTriggerActive) && (mType == FloorType.Trigger || mType == FloorType.XTrigger))
        {
            isTriggerActive = true;
            if (ID == "CreateFloor")
            {
                // Here TargetPosition is a ':'-separated list of "x-z" cells; for example,
                // "2-3:4-3" makes two plain floors, and int.Parse throws on a non-number. Each new
                // tile spawns already at its target, so it does not fly in.
                string[] positions = TargetPosition.Split(':');
                foreach (string s in positions)
                {
                    string[] xz = s.Split('-');
                    Vector3 position = new Vector3(int.Parse(xz[0]), GlobalParams.FLOORY_NORMAL, int.Parse(xz[1]));
                    GameObject gameObj = Instantiate(Resources.Load("prefabs/floor"), position, GlobalParams.mRotation) as GameObject;
                    Floor floor = gameObj.AddComponent<Floor>();
                    floor.mPosition = position;
                    mcube.TakePresentation(position);
                }
            }
            else if (ID == "RemoveBlocks")
            {
                string[] floors = TargetPosition.Split(':');
                foreach (string f in floors)
                {
                    // Here the list holds object names. FloorCreator names tiles "x-z", so each
                    // name must match a live tile, or Find returns null.
                    Floor targetFloor = GameObject.Find(f).GetComponent<Floor>();
                    mcube.TakePresentation(targetFloor.transform.position);
                    targetFloor.Destory();
                }
            }
        }
    }
}

/*
 * Drives a player block on a tile grid. It drops the block in from above, turns swipes and arrow
 * keys into quarter-turn rolls about a bottom edge, and after each roll snaps the block and
 * applies the rules of the tiles it touched. FixedUpdate runs only the first set flag among
 * drop-in, roll, camera presentation, lift or fall, and slide, and reads input only when none is
 * set. CubeRoll clears the touched-floor list, OnTriggerEnter refills it during the roll, and
 * CubeStop reads it to decide win, loss, teleport, slide, split, merge or trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeBehaviour : MonoBehaviour
{
    #region Public Variables
    public AudioSource mRotateSound;
    public AudioSource mFloorBrakeSound;

    public bool isAlive = true;
    #endregion

    #region Private Constants
    private readonly string FloorTAG = "Floor";
    /// <summary>
    /// Minimum swipe length in screen pixels; shorter drags are dropped by CalculateSwipe without
    /// rolling.
    /// </summary>
    private int mGestureMoveValue = 50;
    #endregion

    #region Private Variables
    private Transform mCubeTransform, mCameraTarget;
    private string direction;
    private Vector3 mRotateVecDir, mRotatePoint;
    /// <summary>
    /// isSeperate marks a half-size 1x1x1 block resting at lowY; otherwise the block is 1x2x1 and
    /// rests at highY when standing. isActive gates CubeRoll, so only the selected block moves.
    /// </summary>
    private bool isGameStarted, isPresentation, isRoll, isUpDown, isMove, isReady, isActive, isSeperate, isTouch;
    /// <summary>
    /// targetPosition is the x or z coordinate, depending on the roll direction, at which a running
    /// roll counts as finished.
    /// </summary>
    private float highY = GlobalParams.CUBE_STAND_HIGHY, lowY = GlobalParams.CUBE_LIED_LOWY, targetPosition;
    private string mStepstring;
    /// <summary>
    /// Orientation of a lying whole block: forward means its long side runs along z, left means
    /// along x. CubeRoll uses it to choose the pivot edge.
    /// </summary>
    private Vector3 bloxDirection;
    /// <summary>
    /// Destinations read from a Transport or MoveFloor tile; the first entry is where the block
    /// goes, and a Transport tile's second entry receives the split-off half.
    /// </summary>
    private List<Vector3> transportPositions;
    private Vector3 moveDirection, mPresentationPosition;
    private int mPresentationStayValue;
    private AudioSource mBloxSwipeSound;
    private UILabel mStepLabel;
    /// <summary>
    /// Floor tiles whose triggers the block entered since the last roll began; CubeStop counts them
    /// to tell whether the block is fully supported.
    /// </summary>
    private List<Floor> mLZlist;
    private SmoothFollow sm;
    private Vector2 mStartPosition, mEndPosition, mTouchStartPosition;
    private GameNoteLabel mGameNoteLabel;
    #endregion

    #region Unity Methods
    void Start()
    {
        transportPositions = new List<Vector3>();
        // GetComponentsInChildren includes this object's own transform, so the loop also checks
        // the root's name.
        Transform[] mChilderen = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform mChild in mChilderen)
        {
            if (mChild.name.Equals("Blox_CameraTarget"))
            {
                mCameraTarget = mChild;
                break;
            }
        }

        mFloorBrakeSound = gameObject.AddComponent<AudioSource>();

        // The break sound clip is loaded only for stages up to AUTUMN_STAGETAG; for later stages
        // the source keeps no clip.
        if (GameManager.mStageNumber > GlobalParams.AUTUMN_STAGETAG)
        {
        }
        else
        {
            mFloorBrakeSound.clip = Resources.Load("sound/break") as AudioClip;
        }
        mFloorBrakeSound.playOnAwake = false;

        mBloxSwipeSound = gameObject.AddComponent<AudioSource>();
        mBloxSwipeSound.clip = Resources.Load("sound/Swipe") as AudioClip;
        mBloxSwipeSound.loop = false;
        mBloxSwipeSound.playOnAwake = false;

        sm = GameObject.Find("MainCamera").GetComponent<SmoothFollow>();
        mStepLabel = GameObject.Find("StepLabel").GetComponent<UILabel>();
        // mStepLabel must be found before this call, because UpdateStepCount reads its current
        // text to cache the label prefix.
        UpdateStepCount();
        mLZlist = new List<Floor>();
        mCubeTransform = transform;
        bloxDirection = Vector3.up;
        mGameNoteLabel = GameObject.Find("noteLabel").GetComponent<GameNoteLabel>();
        // Applies the scale for the starting shape. A clone made by Seperate has isSeperate set
        // before its Start runs, so it comes up half size.
        SetSeperate(isSeperate);
    }

    void FixedUpdate()
    {
        if (!isReady)
        {
            // Drop speed grows with height and never falls below 8 units per second. The block
            // moves fast while high and slows as it nears the floor.
            float tSpeedValue = mCubeTransform.position.y * 1.5f - highY;
            if (tSpeedValue < 8.0f)
                tSpeedValue = 8.0f;
            mCubeTransform.Translate(Vector3.down * tSpeedValue * Time.fixedDeltaTime);
            // A whole block lands standing at highY, a separated half at lowY; BloxReady then
            // snaps the height exactly.
            if (!isSeperate)
            {
                if (mCubeTransform.position.y <= highY)
                {
                    BloxReady();
                }
            }
            else
            {
                if (mCubeTransform.position.y <= lowY)
                {
                    BloxReady();
                }
            }
        }
        else if (isRoll)
        {
            // Turns 250 degrees per second about the pivot edge set by CubeRoll. The roll ends
            // when the tracked axis passes targetPosition, and CubeStop removes the overshoot.
            mCubeTransform.RotateAround(mRotatePoint, mRotateVecDir, 250f * Time.fixedDeltaTime);
            if (direction == CubeMoveDirection.Forward)
            {
                if (mCubeTransform.position.z >= targetPosition)
                {
                    CubeStop();
                }
            }
            else if (direction == CubeMoveDirection.Back)
            {
                if (mCubeTransform.position.z <= targetPosition)
                {
                    CubeStop();
                }
            }
            else if (direction == CubeMoveDirection.Left)
            {
                if (mCubeTransform.position.x <= targetPosition)
                {
                    CubeStop();
                }
            }
            else if (direction == CubeMoveDirection.Right)
            {
                if (mCubeTransform.position.x >= targetPosition)
                {
                    CubeStop();
                }
            }
        }
        else if (isPresentation)
        {
            // Presentation runs for 80 ticks. For the first 10 the camera target holds still, then
            // it eases a tenth of the way toward the destination each tick. The counter advances
            // only while the target has not reached that point.
            if (mPresentationStayValue < 80)
            {
                if (mPresentationStayValue > 10)
                {
                    mCameraTarget.position = Vector3.Lerp(mCameraTarget.position, mPresentationPosition, 1f / 10);
                }
                if (mCameraTarget.position != mPresentationPosition)
                {
                    mPresentationStayValue++;
                }
            }
            else
            {
                // Returns the camera target halfway to the block each tick. Unity's Vector3
                // equality is approximate, so the loop ends once the gap is within tolerance.
                mCameraTarget.position = Vector3.Lerp(mCameraTarget.position, mCubeTransform.position, 1f / 2);
                if (mCameraTarget.position == mCubeTransform.position)
                {
                    isPresentation = false;
                    mPresentationStayValue = 0;
                }
            }
        }
        else if (isUpDown)
        {
            // Moves 30 units per second up or down. A falling block stays in this branch after
            // passing -40, so it takes no more input.
            mCubeTransform.Translate(moveDirection * 30 * Time.fixedDeltaTime);
            if (mCubeTransform.position.y < -40f)
            {
                return;
            }
            else if (mCubeTransform.position.y >= 20)
            {
                mCubeTransform.position = transportPositions[0];
                // A second point splits the block: a half-size clone is made there and this block
                // becomes half size too.
                if (transportPositions.Count > 1)
                {
                    Seperate(transportPositions[1]);
                }
                isUpDown = false;
                isReady = false;
                sm.target = mCameraTarget;
                transportPositions.Clear();
            }
        }
        else if (isMove)
        {
            // Slides 30% of the remaining distance per tick toward the MoveFloor target, then
            // snaps once the approximate equality holds.
            mCubeTransform.position = Vector3.Lerp(mCubeTransform.position, transportPositions[0], 0.3f);
            if (mCubeTransform.position == transportPositions[0])
            {
                isMove = false;
                mCubeTransform.position = transportPositions[0];
                transportPositions.Clear();
            }
        }
        else
        {
            // Input is ignored while a dialog is shown or after the block has fallen.
            if (GlobalParams.mIsDialogShow || !isAlive)
                return;

            //Handing Touch Control
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began && !isTouch)
                {
                    mStartPosition = Input.GetTouch(0).position;
                    isTouch = true;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                {
                    if (isTouch)
                    {
                        mEndPosition = Input.GetTouch(0).position;
                    }
                    CalculateSwipe();
                }
                else
                {
                    if (!isTouch)
                    {
                        mStartPosition = Input.GetTouch(0).position;
                        isTouch = true;
                    }
                    else
                    {
                        mEndPosition = Input.GetTouch(0).position;
                    }
                }
            }
            else if (Input.touchCount == 0 && isTouch)
            {
                CalculateSwipe();
            }

            // Held arrow keys roll again as soon as the previous roll finishes, because CubeRoll
            // refuses while isRoll is set.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                CubeRoll(CubeMoveDirection.Forward);
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                CubeRoll(CubeMoveDirection.Back);
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                CubeRoll(CubeMoveDirection.Left);
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                CubeRoll(CubeMoveDirection.Right);
            }
        }
    }

    void CalculateSwipe()
    {
        if (!isTouch)
            return;

        float mfX = mEndPosition.x - mStartPosition.x;
        float mfY = mEndPosition.y - mStartPosition.y;

        if (Vector2.Distance(mEndPosition, mStartPosition) >= mGestureMoveValue)
        {
            // Converts the swipe to degrees counterclockwise from screen right, then subtracts the
            // camera's rotation so screen directions map to grid directions.
            float mfDir = Mathf.Atan2(mfY, mfX) * 180 / Mathf.PI;
            float mfdirection = mfDir - GameManager.currentRotation;

            // Only adds, so negative results become 0 to 360. Any value of 360 or more falls into
            // the Right branch through the upper window.
            while (mfdirection < 0)
            {
                mfdirection += 360;
            }

            // Each grid direction owns plus or minus 36 degrees around 0, 90, 180 and 270. For
            // example, a swipe at 80 degrees with rotation 0 gives 0.89, which is Forward. A swipe
            // at 45 degrees gives 0.5, which is in no window, so nothing happens.
            float muRelative = mfdirection / 90;
            float window = 0.4f;

            if (muRelative < window || muRelative > 4 - window)
            {
                CubeRoll(CubeMoveDirection.Right);
            }
            else if (muRelative >= 1 - window && muRelative <= 1 + window)
            {
                CubeRoll(CubeMoveDirection.Forward);
            }
            else if (muRelative >= 2 - window && muRelative <= 2 + window)
            {
                CubeRoll(CubeMoveDirection.Left);
            }
            else if (muRelative >= 3 - window && muRelative <= 3 + window)
            {
                CubeRoll(CubeMoveDirection.Back);
            }
        }

        // Resets the gesture whether or not it was long enough, so the next touch starts fresh.
        isTouch = false;
    }

    #endregion

    #region Private Methods
    void BloxReady()
    {
        isReady = true;
        // A whole block becomes active and, on its first landing only, shows the destination tile.
        // A separated half just snaps to lowY and stays inactive.
        if (!isSeperate)
        {
            SetActive(true);
            mCubeTransform.position = new Vector3(mCubeTransform.position.x, highY, mCubeTransform.position.z);
            if (!isGameStarted)
            {
                PresentDestination();
                isGameStarted = true;
            }
        }
        else
        {
            SetSeperate(isSeperate);
            mCubeTransform.position = new Vector3(mCubeTransform.position.x, lowY, mCubeTransform.position.z);
        }
    }

    private void PresentDestination()
    {
        // Needs a scene object named "Destination(Clone)".
        TakePresentation(GameObject.Find("Destination(Clone)").transform.position);
    }

    void Fall()
    {
        isUpDown = true;
        moveDirection = Vector3.down;
        mCubeTransform.eulerAngles = new Vector3(0, 0, 0);
        sm.target = null;
    }

    void TakeOff()
    {
        isUpDown = true;
        moveDirection = Vector3.up;
        mCubeTransform.eulerAngles = new Vector3(0, 0, 0);
        sm.target = null;
    }

    public void TakePresentation(Vector3 position)
    {
        if (isPresentation)
        {
            return;
        }
        mPresentationPosition = position;
        isPresentation = true;
    }

    private void UpdateStepCount()
    {
        if (string.IsNullOrEmpty(mStepstring))
        {
            // Caches the first word of the label once. For example, "Moves 0" keeps "Moves" and
            // later shows "Moves 5".
            mStepstring = mStepLabel.text.Split(' ')[0];
        }
        mStepLabel.text = mStepstring + " " + GameManager.mStepCount;
    }

    /// <summary>
    /// Selects this block: activates it and deactivates every other Player-tagged block.
    /// </summary>
    private void OnMouseDown()
    {
        GameObject[] CubesObject = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject CubeObject in CubesObject)
        {
            CubeBehaviour cbef = CubeObject.GetComponent<CubeBehaviour>();
            if (CubeObject == gameObject)
            {
                cbef.SetActive(true);
            }
            else
            {
                cbef.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does the same selection as OnMouseDown, but only when at least two Player-tagged blocks
    /// exist.
    /// </summary>
    private void OnClick()
    {
        GameObject[] CubesObject = GameObject.FindGameObjectsWithTag("Player");
        if (CubesObject.Length < 2)
        {
            return;
        }
        foreach (GameObject CubeObject in CubesObject)
        {
            CubeBehaviour cbef = CubeObject.GetComponent<CubeBehaviour>();
            if (CubeObject == gameObject && cbef != null)
            {
                cbef.SetActive(true);
            }
            else
            {
                cbef.SetActive(false);
            }
        }

    }

    private void Seperate(Vector3 newposition)
    {
        // Clones this whole block, runtime state included, at the new position. isSeperate and
        // SetActive are applied to the clone before its Start runs. The clone still has isReady
        // false, so it drops in, and it starts inactive.
        GameObject mNewBlock = Instantiate(gameObject, newposition, GlobalParams.mRotation) as GameObject;
        CubeBehaviour mNewBlockCBscript = mNewBlock.GetComponent<CubeBehaviour>();
        mNewBlockCBscript.isSeperate = true;
        mNewBlockCBscript.SetActive(false);
        SetSeperate(true);
    }

    public void SetSeperate(bool pisSeperate)
    {
        isSeperate = pisSeperate;
        if (isSeperate)
        {
            // A separated half is a unit cube; a whole block is two units tall along its local y.
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 2f, 1f);
        }
    }

    private void SetMoveToFloor()
    {
        isMove = true;
        mBloxSwipeSound.Play();
    }

    public void SetActive(bool pisActive)
    {
        isActive = pisActive;
        if (isActive)
        {
        // Only the active block is followed by the camera; the two shaders visually mark which
        // block is selected.
        sm.target = mCameraTarget;
            renderer.material.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
        }
        else
        {
            renderer.material.shader = Shader.Find("Mobile/Diffuse");
        }
    }

    void CubeStop()
    {
        float mnfinalY;
        // A centre height between 1 and 2.7 means the block ended lying down or is a half block,
        // so it rests at lowY; any other height means standing at highY.
        if (mCubeTransform.position.y > 1f && mCubeTransform.position.y < 2.7)
        {
            mnfinalY = lowY;
        }
        else
        {
            mnfinalY = highY;
        }
        // Forward and back rolls end on the z target, sideways rolls on the x target; the other
        // horizontal axis is left as is.
        if (direction == CubeMoveDirection.Forward || direction == CubeMoveDirection.Back)
        {
            mCubeTransform.position = new Vector3(mCubeTransform.position.x, mnfinalY, targetPosition);
        }
        else
        {
            mCubeTransform.position = new Vector3(targetPosition, mnfinalY, mCubeTransform.position.z);
        }

        // Clears the rotation overshoot so the next roll starts from an exact multiple of 90
        // degrees.
        mCubeTransform.eulerAngles = new Vector3(GetFixedAngle(mCubeTransform.eulerAngles.x), GetFixedAngle(mCubeTransform.eulerAngles.y), GetFixedAngle(mCubeTransform.eulerAngles.z));

#region Special Conditions for special floor
        if (mnfinalY == lowY)
        {
            #region Special Conditions For Blox Separation
            if (isSeperate)
            {
                // A half block must touch exactly one tile, or the game is lost.
                if (mLZlist.Count != 1)
                {
                    Lose();
                }
                else
                {
                    // Looks for two Player-tagged blocks on neighbouring cells to merge them.
                    GameObject[] CubesObject = GameObject.FindGameObjectsWithTag("Player");
                    float mfx = CubesObject[0].transform.position.x;
                    float mfz = CubesObject[0].transform.position.z;

                    float mfx2 = CubesObject[1].transform.position.x;
                    float mfz2 = CubesObject[1].transform.position.z;

                    // Two halves merge only when they share one coordinate and differ by exactly 1
                    // on the other. For example, (2, 3) and (3, 3) share z, so the merged block
                    // lies along x with z rotation 90 at (2.5, lowY, 3).
                    if ((mfx == mfx2 && Mathf.Abs(mfz - mfz2) == 1) || (mfz == mfz2 && Mathf.Abs(mfx - mfx2) == 1))
                    {

                        Destroy(CubesObject[1]);
                        CubeBehaviour cbef = CubesObject[0].GetComponent<CubeBehaviour>();
                        if (mfz == mfz2)
                        {
                            cbef.bloxDirection = Vector3.left;
                            CubesObject[0].transform.eulerAngles = new Vector3(0, 0, 90);
                        }
                        else
                        {
                            cbef.bloxDirection = Vector3.forward;
                            CubesObject[0].transform.eulerAngles = new Vector3(90, 0, 0);
                        }
                        CubesObject[0].transform.position = new Vector3((mfx + mfx2) / 2, lowY, (mfz + mfz2) / 2);
                        cbef.SetActive(true);
                        cbef.SetSeperate(false);
                    }
                }
            #endregion

            #region Special Conditions For Other LowerFloor
            }
            else
            {
                // A whole block lying down covers two cells and needs two tiles under it, or the
                // game is lost.
                if (mLZlist.Count < 2)
                {
                    Lose();
                }
                else
                {
                    // With a trigger tile among the first two touched, the first such tile runs
                    // its action against this block.
                    if ((mLZlist.Count == 2 && mLZlist[0].mType == FloorType.Trigger) || mLZlist[1].mType == FloorType.Trigger)
                    {
                        Floor mTriggerFloor;
                        if (mLZlist[0].mType == FloorType.Trigger)
                        {
                            mTriggerFloor = mLZlist[0];
                        }
                        else
                        {
                            mTriggerFloor = mLZlist[1];
                        }
                        mTriggerFloor.TriggerInvoke(this);
                    }
                }
            }
            #endregion

        }
        else if (mnfinalY == highY)
        {
            #region Special Conditions for Highest Floor
            // A standing block must be on a tile, or the game is lost. The special tile types act
            // only when exactly one tile was touched.
            if (mLZlist.Count < 1)
            {
                Lose();
            }
            else
                if (mLZlist.Count == 1 && mLZlist[0].mType == FloorType.Weak)
                {
                    // A weak tile breaks under a standing block and the game is lost.
                    mLZlist[0].Break();
                    Lose();
                }
                else
                    if (mLZlist.Count == 1 && mLZlist[0].mType == FloorType.Destination)
                    {
                        Win();
                    }
                    else
                        if (mLZlist.Count == 1 && mLZlist[0].mType == FloorType.Transport)
                        {
                            // TargetPosition holds points as "x-z" pairs joined by ":". For
                            // example, "4-6:7-2" gives (4, 20, 6) and (7, 20, 2), a landing point
                            // and a split point.
                            string[] positions = mLZlist[0].TargetPosition.Split(':');
                            foreach (string position in positions)
                            {
                                string[] mnposition = position.Split('-');
                                transportPositions.Add(new Vector3(int.Parse(mnposition[0]), 20, int.Parse(mnposition[1])));
                            }
                            TakeOff();
                        }
                        else if (mLZlist.Count == 1 && mLZlist[0].mType == FloorType.MoveFloor)
                        {
                            string[] positions = mLZlist[0].TargetPosition.Split(':');
                            foreach (string position in positions)
                            {
                                string[] mnposition = position.Split('-');
                                // These points are kept at the standing height; only the first is
                                // used as the slide target.
                                transportPositions.Add(new Vector3(int.Parse(mnposition[0]), highY, int.Parse(mnposition[1])));
                            }
                            SetMoveToFloor();
                        }
                        else if (mLZlist.Count == 1 && mLZlist[0].mType == FloorType.Mystery)
                        {
                            string tID = mLZlist[0].ID;
                            // A Mystery tile's ID names the hidden level to reveal. The note shows
                            // only when Helper reports success.
                            if (Helper.SetHiddenLevelVisiable(GameManager.mStageNumber, int.Parse(tID)))
                            {
                                DisplayMessageNote("HiddenLvlOpenedNote");
                            }
                        }
                        else if (mLZlist.Count == 1 && (mLZlist[0].mType == FloorType.XTrigger || mLZlist[0].mType == FloorType.Trigger))
                        {
                            mLZlist[0].TriggerInvoke(this);

                        }
            #endregion
        }
        #endregion

        // Clearing isRoll after the floor rules lets FixedUpdate run the lift, fall or slide they
        // just started.
        isRoll = false;
        if (GameManager.mStageNumber == 1)
        {
            // On stage 1 of a fresh game, the first completed step shows a guide note.
            if (LevelManager.mUnlockLevel == 1 && GameManager.mStepCount == 1)
            {
                DisplayMessageNote("GuideNoteEdge");
            }
        }
    }

    private void Lose()
    {
        // Both outcomes start the fall state, which takes the camera off the block and blocks
        // further input.
        Fall();
        GameObject.Find("MainCamera").GetComponent<GameManager>().GameFinish(false);
    }

    private void Win()
    {
        Fall();
        GameObject.Find("MainCamera").GetComponent<GameManager>().GameFinish(true);
    }

    private void DisplayMessageNote(string pLocalKey)
    {
        mGameNoteLabel.DisplayNoteWithKey(pLocalKey);
    }

    /// <summary>
    /// Get the fixed angle within range in every 90 degree
    /// </summary>
    /// <param name="angle">Uncorrected angle</param>
    /// <returns>Corrected angle</returns>
    private float GetFixedAngle(float angle)
    {
        // Snaps an Euler angle to the nearest quarter turn. For example, 89.7 gives 90 and 359.2
        // gives 360. Values from 50 to 60, from 290 to 330, and the exact boundaries are returned
        // unchanged.
        if (angle < 50 & angle > -50)
        { //50~-50
            angle = 0;
        }
        else if (angle < 120 & angle > 60)
        { //60~120
            angle = 90;
        }
        else if (angle < 230 & angle > 120)
        { //120~230
            angle = 180;
        }
        else if (angle < 290 & angle > 230)
        { //230~290
            angle = 270;
        }
        else if (angle > 330)
        { //330~370
            angle = 360;
        }

        return angle;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Arms one roll in direction dir. It chooses the rotation axis, the pivot edge the block turns
    /// about, and the coordinate where the roll stops. The shape changes the distance: 1.5 when a
    /// standing block lies down or a lying block stands up, and 1.0 for a side roll or a half
    /// block.
    /// </summary>
    public void CubeRoll(string dir)
    {
        // A roll is refused while the block is lifting, falling, rolling, presenting, not yet
        // landed or not selected.
        if (isUpDown || isRoll || isPresentation || !isReady || !isActive)
            return;

        direction = dir;
        // Starts a fresh touched-tile list, which OnTriggerEnter fills during this roll.
        mLZlist.Clear();

        if (dir == CubeMoveDirection.Forward)
        {
            // For forward and back rolls the axis runs along x, so only the pivot's y and z decide
            // the motion; its x offset has no effect.
            mRotateVecDir = Vector3.right;
            if (!isSeperate)
            {
                if (mCubeTransform.position.y == highY)
                {
                    // A standing block's centre is 1 above its bottom. For example, at z 3 it
                    // turns about the edge at z 3.5, y highY-1, and ends lying along z centred at
                    // z 4.5.
                    targetPosition = mCubeTransform.position.z + 1.5f;
                    mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 1.0f, mCubeTransform.position.z + 0.5f);
                    bloxDirection = Vector3.forward;
                }
                else
                {
                    if (bloxDirection == Vector3.forward)
                    {
                        // A block lying along z turns about its far end at z+1 and stands up 1.5
                        // ahead.
                        mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 1.0f);
                        targetPosition = mCubeTransform.position.z + 1.5f;
                    }
                    else if (bloxDirection == Vector3.left)
                    {
                        // A block lying along x rolls over its long side and moves one cell.
                        mRotatePoint = new Vector3(mCubeTransform.position.x, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                        targetPosition = mCubeTransform.position.z + 1.0f;
                    }
                }
            }
            else
            {
                mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                targetPosition = mCubeTransform.position.z + 1.0f;
            }

        }
        else if (dir == CubeMoveDirection.Back)
        {
            mRotateVecDir = Vector3.left;
            if (!isSeperate)
            {
                if (mCubeTransform.position.y == highY)
                {
                    targetPosition = mCubeTransform.position.z - 1.5f;
                    mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 1.0f, mCubeTransform.position.z - 0.5f);
                    bloxDirection = Vector3.forward;
                }
                else
                {
                    if (bloxDirection == Vector3.forward)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z - 1.0f);
                        targetPosition = mCubeTransform.position.z - 1.5f;
                    }
                    else if (bloxDirection == Vector3.left)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z - 0.5f);
                        targetPosition = mCubeTransform.position.z - 1.0f;
                    }
                }
            }
            else
            {
                mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z - 0.5f);
                targetPosition = mCubeTransform.position.z - 1.0f;
            }

        }
        else if (dir == CubeMoveDirection.Left)
        {
            // For left and right rolls the axis runs along z, so the pivot's z offset has no
            // effect.
            mRotateVecDir = Vector3.forward;
            if (!isSeperate)
            {
                if (mCubeTransform.position.y == highY)
                {
                    targetPosition = mCubeTransform.position.x - 1.5f;
                    mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 1.0f, mCubeTransform.position.z + 0.5f);
                    bloxDirection = Vector3.left;
                }
                else
                {
                    if (bloxDirection == Vector3.forward)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                        targetPosition = mCubeTransform.position.x - 1.0f;
                    }
                    else if (bloxDirection == Vector3.left)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x - 1.0f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                        targetPosition = mCubeTransform.position.x - 1.5f;
                    }
                }
            }
            else
            {
                mRotatePoint = new Vector3(mCubeTransform.position.x - 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z - 0.5f);
                targetPosition = mCubeTransform.position.x - 1.0f;
            }
        }
        else if (dir == CubeMoveDirection.Right)
        {
            mRotateVecDir = Vector3.back;
            if (!isSeperate)
            {
                if (mCubeTransform.position.y == highY)
                {
                    targetPosition = mCubeTransform.position.x + 1.5f;
                    mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 1.0f, mCubeTransform.position.z + 0.5f);
                    bloxDirection = Vector3.left;
                }
                else
                {
                    if (bloxDirection == Vector3.forward)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                        targetPosition = mCubeTransform.position.x + 1.0f;
                    }
                    else if (bloxDirection == Vector3.left)
                    {
                        mRotatePoint = new Vector3(mCubeTransform.position.x + 1.0f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z + 0.5f);
                        targetPosition = mCubeTransform.position.x + 1.5f;
                    }
                }
            }
            else
            {
                mRotatePoint = new Vector3(mCubeTransform.position.x + 0.5f, mCubeTransform.position.y - 0.5f, mCubeTransform.position.z - 0.5f);
                targetPosition = mCubeTransform.position.x + 1.0f;
            }
        }

        isRoll = true;
        mRotateSound.Play();
        // The step counter rises when a roll starts, including rolls that then end in a loss.
        GameManager.mStepCount++;
        UpdateStepCount();
    }
    #endregion

    #region Unity Methods
    /// <summary>
    /// Collects every floor tile the block passes through while rolling; CubeStop checks the list
    /// once the roll ends.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (FloorTAG == other.tag)
        {
            Floor mFloor = other.GetComponent<Floor>();
            mLZlist.Add(mFloor);
            // On stage 1 of a fresh game, touching a tile before any step shows the swipe guide
            // note.
            if (GameManager.mStageNumber == 1 && LevelManager.mUnlockLevel == 1 && GameManager.mStepCount == 0)
            {
                DisplayMessageNote("GuideNoteSlide");
            }
        }
    }
    #endregion
}

/// <summary>
/// Direction keys passed to CubeRoll; string == compares by value, so equal literals from elsewhere
/// also match.
/// </summary>
public class CubeMoveDirection
{
    public static readonly string Forward = "forward";
    public static readonly string Back = "back";
    public static readonly string Left = "left";
    public static readonly string Right = "right";
}

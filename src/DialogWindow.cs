/*
 * Shows a localized two-button dialog that scales in and out. Open fills the text for a given type
 * and sets the global dialog flag, which pauses block input. Positive acts on the stored type and
 * calls Close. FixedUpdate then animates the scale toward open or closed, and once fully closed it
 * clears the flag and destroys the dialog object.
 */
using UnityEngine;

public class DialogWindow : MonoBehaviour
{
    #region Private Constants
    private readonly Vector3 OpenStatus = new Vector3(1f, 1f, 1f),
        CloseStatus = new Vector3(0f, 0f, 0f);
    private int normalSize = 3;
    #endregion

    #region Private Variables
    private int minSize;
    private bool isOpen, isMove;
    private int sizeValue;
    private int mType;
    private UILocalize mNoteLabel, mPositiveLabel, mNegativeLabel;
    private GameObject mParent;
    #endregion

    #region Unity Methods
    void Start()
    {
        sizeValue = (normalSize / 7);
        print("window size: " + normalSize + " current height: " + GlobalParams.CAMERA_HEIGHT);
        mNoteLabel = GameObject.Find("menuLabel").GetComponent<UILocalize>();
        // The labels are looked up again in Open if still null, since Open can be called before
        // Start.
        mPositiveLabel = GameObject.Find("Button - Positive").GetComponentInChildren<UILocalize>();
        mNegativeLabel = GameObject.Find("Button - Negative").GetComponentInChildren<UILocalize>();
    }
    public void SetParent(GameObject parent)
    {
        mParent = parent;
    }

    void FixedUpdate()
    {
        //Bouncing Effect
        if (isMove)
        {
            if (isOpen)
            {
                if (transform.localScale != OpenStatus)
                    transform.localScale = Vector3.Lerp(transform.localScale, OpenStatus, 0.55f);
                else
                    isMove = false;
            }
            else
            {
                if (transform.localScale != CloseStatus)
                    transform.localScale = Vector3.Lerp(CloseStatus, transform.localScale, 0.55f);
                else
                {
                    isMove = false;
                    GlobalParams.mIsDialogShow = false;
                    DestroyObject(gameObject);
                }
            }
        }
    }

    public void Positive()
    {
        // The type stored by Open picks the action: 10 buys the full version, 0 opens the rating
        // page, 1 does nothing here. Every type then closes.
        if (mType == 10)
        {
            Helper.BuyFullVersion();
        }else if (mType == 0)
        {
            Helper.RateMyApp();
        }else if(mType == 1)
        {
        }
        Close();
    }

    public void Open(int pType)
    {
        // If another dialog is already shown, this one removes its parent object and shows
        // nothing.
        if (GlobalParams.mIsDialogShow)
        {
            DestroyObject(mParent);
            return;
        }
        if (mNoteLabel == null)
            mNoteLabel = GameObject.Find("menuLabel").GetComponent<UILocalize>();
        if (mPositiveLabel == null)
            mPositiveLabel = GameObject.Find("Button - Positive").GetComponentInChildren<UILocalize>();
        if (mNegativeLabel == null)
            mNegativeLabel = GameObject.Find("Button - Negative").GetComponentInChildren<UILocalize>();
        
        // Types other than 0, 1 and 10 keep whatever keys the labels already had, but the dialog
        // still opens.
        if (pType == 0)//Rate
        {
            mNoteLabel.key = "RateMsg";
            mPositiveLabel.key = "RatePosi";
            mNegativeLabel.key = "RateNega";
        }
        else if (pType == 1)//Buy
        {
            mNoteLabel.key = "BuyStageMsg";
            mPositiveLabel.key = "Positive";
            mNegativeLabel.key = "Negative";
        }
        else if (pType == 10)//Buy Full Version
        {
            mNoteLabel.key = "BuyMsg";
            mPositiveLabel.key = "BuyPosi";
            mNegativeLabel.key = "BuyNega";
        }
        mNoteLabel.Localize();
        mPositiveLabel.Localize();
        mNegativeLabel.Localize();

        isMove = true;
        isOpen = true;
        mType = pType;
        GlobalParams.mIsDialogShow = true;
    }

    public void Close()
    {
        isMove = true;
        isOpen = false;
    }

    #endregion

    #region Public Methods
    public bool isOpened
    {
        get { return isOpen; }
    }
    #endregion
}

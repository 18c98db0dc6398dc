/*
 * Shows a short message on a label as a pop-up. Each Display method sets the text and restarts the
 * animation. FixedUpdate then grows the label's x and y scale by 0.2 per step up to normalSize,
 * holds it until a counter reaches fifteen times that, and shrinks it back to zero before
 * stopping.
 */
using UnityEngine;

public class GameNoteLabel : MonoBehaviour
{

    /// <summary>
    /// Peak scale of the pop, which Start leaves at 1.
    /// </summary>
    private int normalSize=1;
    //scale step
    private float sizeValue=0.2f;
    //show ?? message
    private UILocalize mLoc;
    //displayer
    private UILabel mLabel;
    //start display message
    private bool mStartDisplay=false;
    //min scale
    private int minSize;
    //current scale, from minsize to maxsize
    private float tempScale;
	// Use this for initialization
	void Start ()
    {
        normalSize = GlobalParams.CAMERA_HEIGHT / 5;
        normalSize = 1;
        mLoc = gameObject.GetComponent<UILocalize>();
        mLabel = gameObject.GetComponent<UILabel>();
	}
	
	void FixedUpdate () 
    {
        if (mStartDisplay)
        {
            // tempScale rises 0.2 per step toward 15, so a message lasts about 75 fixed steps
            // before shrinking; growing from 0 to 1 takes 5 of them.
            if (tempScale < normalSize * 15)
            {
                tempScale+= sizeValue;
                Vector3 scale = transform.localScale;
                if(scale.x<normalSize)
                {
                    scale.x += sizeValue;
                    scale.y += sizeValue;
                    transform.localScale = scale;
                }
            }
            else
            {
                // minSize keeps its default 0, so the label shrinks until its x scale is no longer
                // above 0 and is then set to exactly zero.
                if (transform.localScale.x > minSize)
                {
                    Vector3 scale = transform.localScale;
                    scale.x -= sizeValue;
                    scale.y -= sizeValue;
                    transform.localScale = scale;
                }
                else
                {
                    transform.localScale = new Vector3(0, 0, 0);
                    mStartDisplay = false;
                }
            }
        }
	}

    public void DisplayNoteWithKey(string pMsgKey)
    {
        // The components are fetched here if a call arrives before Start has run.
        if (mLabel == null || mLoc == null)
        {
            mLoc = gameObject.GetComponent<UILocalize>();
            mLabel = gameObject.GetComponent<UILabel>();
        }
        mLoc.key = pMsgKey;
        mLoc.Localize();
        mStartDisplay = true;
        // Resetting the counter restarts the hold even when a message is already showing.
        tempScale = 0;
    }
    public void DisplayNoteWithMsgBody(string pMessageBody)
    {
        if (mLabel == null)
        {
            mLabel = gameObject.GetComponent<UILabel>();
        }
        mLabel.text=pMessageBody;
        mStartDisplay=true;
        tempScale = 0;
    }
    public void DisplayNoteWithKeyAndValue(string pMsgKey, string pMsgValue)
    {
        if (mLabel == null || mLoc == null)
        {
            mLoc = gameObject.GetComponent<UILocalize>();
            mLabel = gameObject.GetComponent<UILabel>();
        }
        // The localized text for the key is used as a format string, with pMsgValue filling its
        // {0}.
        mLabel.text = string.Format(mLoc.getLocalizedStrings(pMsgKey), pMsgValue);
        mStartDisplay = true;
        tempScale = 0;
    }
}

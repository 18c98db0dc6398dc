/*
 * Slides the end-of-game window between an off-screen and an on-screen local position. DisplayMenu
 * or HideMenu sets the direction, and FixedUpdate eases toward it by 30% of the remaining distance
 * each step until Unity's approximate Vector3 equality reports arrival.
 */
using UnityEngine;

public class GameFinishWindow : MonoBehaviour {

    //hide and show position
    private readonly Vector3 hhide = new Vector3(-1300f, 50f, 0f);
    private readonly Vector3 hshow = new Vector3(0f, 50f, 0f);
    /// <summary>
    /// Cleared on arrival so FixedUpdate stops moving the window.
    /// </summary>
    private bool isMove = false;
    private bool isShow = false;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
        if (isMove)
        {
            if (isShow)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, hshow, 0.3f);
                if (transform.localPosition == hshow)
                {
                    isMove = false;
                }
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, hhide, 0.3f);
                if (transform.localPosition == hhide)
                {
                    isMove = false;
                }
            }
        }
	}

    public void DisplayMenu()
    {
        isMove = true;
        isShow = true;
    }
    public void HideMenu()
    {
        isMove = true;
        isShow = false;
    }
}

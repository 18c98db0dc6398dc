using UnityEngine;

public class LogLabel : MonoBehaviour {
	
	private UILabel mLabel;

	// Use this for initialization
	void Start () {
		mLabel = this.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Appends each message on a new line; the label text keeps growing.
	/// </summary>
	private void DisplayLog(string pMsg){
		mLabel.text = mLabel.text + "\n" + pMsg;
	}
}

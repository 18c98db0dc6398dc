using UnityEngine;

/// <summary>
/// Settings screen component; it currently has no behaviour of its own.
/// </summary>
public class SettingManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
	
	}

}

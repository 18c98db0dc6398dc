/*
 * Toggles game sound from a button, using a saved string that defaults to "Enable". That string
 * sets both a child UITexture's icon and the global AudioListener volume. Start applies the saved
 * state, and each click flips it through Mute, which saves the new value first.
 */
using UnityEngine;

public class MuteButton : MonoBehaviour {
	
	private UITexture indicator;
	
	// Use this for initialization
	void Start () {
		indicator = GetComponentInChildren<UITexture>();
		if(PlayerPrefs.GetString(GlobalParams.MUTE_TAG, "Enable") == "Enable"){
			indicator.mainTexture = (Texture2D)Resources.Load("drawable/sound_enable", typeof(Texture2D));
			AudioListener.volume = 1;
		}else{
			indicator.mainTexture = (Texture2D)Resources.Load("drawable/sound_disable", typeof(Texture2D));
			AudioListener.volume = 0;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		// Any stored value other than "Enable" counts as muted, so clicking it unmutes.
		if(PlayerPrefs.GetString(GlobalParams.MUTE_TAG, "Enable") == "Enable"){
			Mute(true);
		}else{
			Mute(false);
		}
	}
	
	public void Mute(bool ismute){
		if(ismute){
			PlayerPrefs.SetString(GlobalParams.MUTE_TAG, "Disable");
			indicator.mainTexture = (Texture2D)Resources.Load("drawable/sound_disable", typeof(Texture2D));
			AudioListener.volume = 0;
		}else{
			PlayerPrefs.SetString(GlobalParams.MUTE_TAG, "Enable");
			indicator.mainTexture = (Texture2D)Resources.Load("drawable/sound_enable", typeof(Texture2D));
			AudioListener.volume = 1;
		}
	}
}

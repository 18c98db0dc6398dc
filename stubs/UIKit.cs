// Stand-in for the engine's UI kit: labels, textures, sprites, buttons, sliders, localization and
// the play-animation trigger. Nothing is drawn; the start prints what they hold.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public int width = 100;
	public int height = 100;
}

public class UISprite : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

public class UIButtonOffset : MonoBehaviour
{
	[SerializeField] private Vector3 mRestPosition;

	// Keeps the transform's local position as the button's rest position.
	public void UpdateTransform(Transform t) { mRestPosition = t.localPosition; }
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	[SerializeField] private float mValue;

	// Setting the value sends the wired message to the receiver, as the kit's change event does.
	public float value
	{
		get { return mValue; }
		set
		{
			mValue = System.Math.Clamp(value, 0f, 1f);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mValue);
		}
	}
}

public class UILocalize : MonoBehaviour
{
	private static Dictionary<string, string> mEnglish;
	public string key;

	// Sets the label of this object to the key's English text; with no key the label is left empty.
	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = getLocalizedStrings(key) ?? "";
	}

	// English text of "KEY = text" lines in Resources/English; an unknown key gives itself.
	public string getLocalizedStrings(string pKey)
	{
		if (mEnglish == null)
		{
			mEnglish = new Dictionary<string, string>();
			TextAsset file = Resources.Load("English") as TextAsset;
			if (file != null)
				foreach (string line in file.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) mEnglish[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
				}
		}
		string text;
		return pKey != null && mEnglish.TryGetValue(pKey, out text) ? text : pKey;
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;

	// Clips are engine data and are not replayed: the finished message goes out at once.
	public void Play(bool forward)
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}
}

using UnityEngine;

/// <summary>
/// Store screen. mPreviousSceneNumber is the scene that opened it.
/// </summary>
public class StoreManager : MonoBehaviour {
	public static int mPreviousSceneNumber;
}

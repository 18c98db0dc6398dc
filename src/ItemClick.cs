using UnityEngine;

/// <summary>
/// The button's GameObject name is the item number passed to DisplayItem.
/// </summary>
public class ItemClick : MonoBehaviour {

    private InstructionManager manager;
    
	// Use this for initialization
	void Start () {
        manager = GameObject.Find("2D Camera").GetComponent<InstructionManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnClick()
    {
        // A name that is not an integer throws FormatException.
        int itemNumber = int.Parse(gameObject.name);
        manager.DisplayItem(itemNumber);
    }
}

using UnityEngine;

/// <summary>
/// Shows the crystal count on the label of its object (Helper.UpdateStarDisplay).
/// </summary>
public class CrystalLabel : MonoBehaviour {

	public void UpdateCurrency(string pValue){
		GetComponent<UILabel>().text = pValue;
	}
}

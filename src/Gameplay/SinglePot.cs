/*
 * Keeps one pot's chip total and shows it, floored to a whole number, on a text mesh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePot : MonoBehaviour {

	public float totalAmount;
	public TextMesh textMesh_totalAmount;

	public void SetTotalAmountTextMesh() {
		textMesh_totalAmount.text = Mathf.Floor(totalAmount).ToString();
	}

}

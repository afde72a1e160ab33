using UnityEngine;
using UnityEngine.EventSystems;

public class PublicTableSlider : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Unity calls this when a mouse press on this object's collider ends.
	/// </summary>
	void OnMouseUp()
	{
		Debug.Log ("Drag ended!");
	}
}

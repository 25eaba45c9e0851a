using UnityEngine;
using UnityEngine.UI;

public class Opacity : MonoBehaviour {

	Image img;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Alpha drops to zero while there is no sprite, so an empty Image draws no solid box.
		if (img.sprite == null) {
			Color tmp = img.color;
			tmp.a = 0.0f;
			img.color = tmp;
		} else {
			Color tmp = img.color;
			tmp.a = 1.0f;
			img.color = tmp;
		}
	}
}

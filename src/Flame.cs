/*
 * Pickup for the player: on touch it sets the Door's unlock flag matching its own tag (Blue, Green
 * or Purple), then removes itself.
 */
using UnityEngine;

public class Flame : MonoBehaviour {
	
	public GameObject Door;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if(tag == "Blue")
			{
				Door.GetComponent<Door>().BlueUnlocked = true;
			}
			if(tag == "Green")
			{
				Door.GetComponent<Door>().GreenUnlocked = true;
			}
			if(tag == "Purple")
			{
				Door.GetComponent<Door>().PurpleUnlocked = true;
			}
			Destroy (gameObject);
		}
	}
}

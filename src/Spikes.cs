using UnityEngine;

public class Spikes : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {
			
			// 100 damage is meant to kill outright on contact.
			other.gameObject.SendMessage ("HealthDecrease", 100);
		}
	}
}

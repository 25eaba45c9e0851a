/*
 * Flies along x at Speed times Direction. It sends Stun to any Enemy, Front or Back collider, and
 * vanishes on those or on walls.
 */
using UnityEngine;

public class KissScript : MonoBehaviour {

	public int Direction;

	[SerializeField]
	int Speed = 3;

	// Use this for initialization
	void Start () {
		// Direction must be set by the spawner before Start runs.
		gameObject.GetComponent<Rigidbody>().velocity = new Vector3(Speed * Direction, 0, 0);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if ((other.tag == "Enemy") || (other.tag == "Front") || (other.tag == "Back")) {

			other.gameObject.SendMessage ("Stun");
			Destroy(gameObject);
		}
		if (other.tag == "Wall")
		{
			Destroy(gameObject);
		}

	}
}

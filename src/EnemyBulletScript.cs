using UnityEngine;

public class EnemyBulletScript : MonoBehaviour {

	public Vector3 Direction;
	public GameObject Player;

	[SerializeField]
	int Damage = 1;
	[SerializeField]
	int Speed = 3;

	// Use this for initialization
	void Start () {
		// Unit vector toward the player at spawn. An offset of (3,4,0) gives (0.6,0.8,0), which at
		// speed 3 means a velocity of (1.8,2.4,0). The aim never updates.
		Direction = (Player.transform.position - transform.position) / (Player.transform.position - transform.position).magnitude;
		gameObject.GetComponent<Rigidbody>().velocity = Speed * Direction;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player") {

			other.gameObject.SendMessage ("HealthDecrease", Damage);
			Destroy(gameObject);
		}
		// Walls and gargoyles absorb bullets without the bullet damaging them.
		if (other.tag == "Wall" || other.tag == "Gargoyle")
		{
			Destroy(gameObject);
		}
	}
}

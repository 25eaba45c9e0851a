using UnityEngine;

public class Dragon : MonoBehaviour {

	GameObject Player;
	[SerializeField]
	int Damage = 1;
	[SerializeField]
	int Speed = 1;
	[SerializeField]
	int Direction = 1;


	// Use this for initialization
	void Start () {
	
		Player = GameObject.FindGameObjectWithTag ("Player");

		// Faces the way the player faces, where a negative x scale means left. The parent is
		// mirrored along with it.
		if(Player.transform.localScale.x < 0)
		{
			Direction = -1;
			Vector3 theScale = transform.parent.localScale;
			theScale.x *= -1;
			transform.parent.localScale = theScale;
		}
		else
		{
			Direction = 1;
		}

		// The Rigidbody lives on the parent, and destroying the parent after 6 seconds removes
		// this object too.
		gameObject.transform.parent.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(Speed * Direction, 0, 0);
		Destroy (transform.parent.gameObject, 6);
	}
	
	// Update is called once per frame
	void Update () {

	}


	void OnTriggerEnter(Collider other)
	{
		// Front and Back are tank hit zones. SendMessage reaches whichever TakeDamage they carry.
		if((other.tag == "Enemy") || (other.tag == "Front") || (other.tag == "Back"))
		{
			other.gameObject.SendMessage("TakeDamage", Damage);
		}
	}
}

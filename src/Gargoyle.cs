/*
 * Short-lived blocker that lives at most 5 seconds. It mirrors its x scale to face the way the
 * player faces, and it dies once TakeDamage drains its Health.
 */
using UnityEngine;

public class Gargoyle : MonoBehaviour {

	[SerializeField]
	int Health = 1;
	[SerializeField]
	int Direction = 1;

	GameObject Player;

	// Use this for initialization
	void Start () {
		Destroy (gameObject, 5);
		Player = GameObject.FindGameObjectWithTag ("Player");

		if(Player.transform.localScale.x < 0)
		{
			Direction = -1;
			Vector3 theScale = transform.localScale;
			theScale.x *= -1;
			transform.localScale = theScale;
		}
		else
		{
			Direction = 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TakeDamage(int Dam)
	{
		// With the default Health of 1, a single hit of 2 from an enemy destroys it.
		Health -= Dam;
		
		if(Health <= 0)
		{
			DestroySelf();
		}
	}
	
	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}

/*
 * One-second swipe facing the player's way. Half a second after touching an Enemy, Front or Back
 * collider, it sends that collider TakeDamage with Damage.
 */
using UnityEngine;
using System.Collections;

public class Reaper : MonoBehaviour {

	GameObject Player;
	[SerializeField]
	int Damage = 1;
	[SerializeField]
	int Direction = 1;

	// Use this for initialization
	void Start () {
		Destroy (gameObject, 1);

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
	

	void OnTriggerEnter(Collider other)
	{
		if((other.tag == "Enemy") || (other.tag == "Front") || (other.tag == "Back"))
		{
			StartCoroutine(DealDamage(other.gameObject));
		}
	}

	IEnumerator DealDamage(GameObject Enemy)
	{
		yield return new WaitForSeconds(.5f);
		// A destroyed target compares equal to null. A touch after 0.5 s of the one-second life
		// deals no damage, because the coroutine ends with the object.
		if(Enemy != null)
		{
			Enemy.SendMessage("TakeDamage", Damage);
		}
		StopCoroutine(DealDamage(Enemy));
	}
}

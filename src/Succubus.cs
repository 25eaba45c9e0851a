/*
 * Summon facing the player's way. After one second it fires a KissBullet from the SuccSpawn-tagged
 * object, then disappears 1.9 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Succubus : MonoBehaviour {

	GameObject Player;
	GameObject SpawnPoint;
	[SerializeField]
	GameObject KissBullet;
	GameObject Bullet;

	[SerializeField]
	int Direction = 1;

	// Use this for initialization
	void Start () {
		Player = GameObject.FindGameObjectWithTag ("Player");
		SpawnPoint = GameObject.FindGameObjectWithTag ("SuccSpawn");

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

		StartCoroutine (Kiss ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Kiss()
	{
		yield return new WaitForSeconds (1);
		Bullet = Instantiate(KissBullet, SpawnPoint.transform.position, SpawnPoint.transform.rotation) as GameObject;
		// Direction is set before the bullet's Start runs, which is what gives the kiss the sign
		// of its velocity.
		Bullet.GetComponent<KissScript>().Direction = Direction;
		Destroy (gameObject, 1.9f);
		StopCoroutine (Kiss ());
	}
}

/*
 * Ranged version of the patrol-and-chase enemy. It spots the player with a 15-unit ray and drops
 * the chase beyond 10 units. Within 8 units of a Player or Gargoyle it fires an EnemyBullet from
 * its first child instead of dealing damage directly. While moving, it cycles the Moving sprites
 * every 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
 
public class EnemyNavRanged : MonoBehaviour {
	
 	NavMeshAgent nav;
	public float SpriteDelay = .2f;
	[SerializeField]
	int Enemy_DMG = 2;
	[SerializeField]
	float Attack_Delay = 2;
	[SerializeField]
	float DelayTime = 5;
	
	public Transform endpos;
 	public Transform WayPoint1;
 	public Transform WayPoint2;
	public GameObject Player;
	public Sprite[] Moving;
	public Sprite Attacking;
 
	[SerializeField]
	GameObject EnemyBullet;
	GameObject Bullet;
	GameObject SpawnPoint;
	int index = 0;

	public bool MoveToWay1 = true;

	[SerializeField]
	int Direction;

	public bool FoundPlayer = false;
	public bool InCombat = false;
	public bool Stunned = false;

	EnemyBase m_Enemy;

 	void Start(){
		Player = GameObject.FindGameObjectWithTag ("Player");
 		nav = GetComponent < NavMeshAgent >();
		nav.updateRotation = false; 
		m_Enemy = GetComponent<EnemyBase> ();
		// The first child is used as the muzzle, so the object needs at least one child.
		SpawnPoint = gameObject.transform.GetChild (0).gameObject;
 	}
 	
 	void Update () {
		if(WayPoint1 != null && WayPoint2 != null)
		{
			if(InCombat == false && Stunned == false)
			{
				SpriteDelay -= Time.deltaTime;
				if(SpriteDelay < 0)
				{
					// The index climbs to the last sprite and then wraps, so three sprites show 0,
					// 1, 2, 0, each for 0.2 s.
					if(index < Moving.Length -1)
					{
							index ++;
							// The reset is fixed at 0.2, so a SpriteDelay set in the inspector
							// only times the first frame.
							SpriteDelay = .2f;
					}
					else
					{
						index = 0;
						SpriteDelay = .2f;
					}
				}
				// Moving must hold at least one sprite for this lookup.
				GetComponent <SpriteRenderer>().sprite = Moving[index];
				nav.Resume();
				if(FoundPlayer == false)
				{
					Patrol();
					RaycastHit hit;
					if(Physics.Raycast(transform.position,new Vector3(Direction,0,0), out hit, 15))
					{
						if(hit.collider.tag =="Player")
						{
							FoundPlayer = true;
						}
					}
				}
				else
				{
					Seek();
					if((transform.position-Player.transform.position).magnitude > 10)
					{
						FoundPlayer = false;
						nav.SetDestination(WayPoint1.position);
					}

					RaycastHit hit;
					if(Physics.Raycast(transform.position,new Vector3(Direction,0,0), out hit, 8))
					{
						if((hit.collider.tag == "Player") || (hit.collider.tag == "Gargoyle"))
						{
							InCombat = true;
							StartCoroutine(Attack(hit.collider.gameObject));
						}
					}
				}
			}
			else
			{
				nav.Stop();
			}

			if(nav.destination.x < transform.position.x)
			{
				Direction = -1;
			}
			else
			{
				Direction = 1;
			}
			transform.localScale = new Vector3(-Direction, transform.localScale.y, transform.localScale.z);
		}
 	}




 	/// <summary>
 	/// Alternates between the waypoints. Each time the agent is within stopping distance, it is
 	/// sent to the waypoint in endpos and the flag flips for the next leg.
 	/// </summary>
 	void Patrol(){
		if(MoveToWay1 == true)
		{
			endpos = WayPoint1;
			if (nav.remainingDistance < nav.stoppingDistance)
			{
				MoveToWay1 = !MoveToWay1;
				nav.SetDestination(endpos.position);
			}
 		}
		else
		{
			endpos = WayPoint2;
			if (nav.remainingDistance < nav.stoppingDistance)
			{
				MoveToWay1 = !MoveToWay1;
				nav.SetDestination(endpos.position);
			}
		}
 	}

	void Seek()
	{
		endpos = Player.transform;
		nav.SetDestination(endpos.position);
	}
	
	public void Stun()
	{
		StartCoroutine(Delay());
	}

	IEnumerator Attack(GameObject Target)
	{
		// The shot leaves at Attack_Delay/4, which is 0.5 s with the default of 2. The enemy stays
		// in combat for a further Attack_Delay.
		yield return new WaitForSeconds (Attack_Delay/4);
		GetComponent <SpriteRenderer>().sprite = Attacking;
		// Player is handed to the bullet right after Instantiate, before the bullet's Start uses
		// it to aim.
		Bullet = Instantiate(EnemyBullet, SpawnPoint.transform.position, SpawnPoint.transform.rotation) as GameObject;
		Bullet.GetComponent<EnemyBulletScript>().Player = Player;

		yield return new WaitForSeconds (Attack_Delay);
		InCombat = false;
	}

	IEnumerator Delay()
	{
		nav.Stop();
		Stunned = true;
		yield return new WaitForSeconds (DelayTime);
		nav.Resume();
		Stunned = false;
	}
}

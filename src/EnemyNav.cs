/*
 * Drives a melee enemy with a NavMeshAgent. It patrols between two waypoints, chases the player
 * once a 10-unit ray toward its facing side hits them, and returns to patrol beyond 10 units.
 * Inside 2 units of a Player or Gargoyle it runs a timed Attack coroutine. While the InCombat or
 * Stunned flag is set, the agent is stopped.
 */
using UnityEngine;
using System.Collections;
 
public class EnemyNav : MonoBehaviour {
	
 	NavMeshAgent nav;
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
	public Sprite Moving;
	public Sprite Attacking;
 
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
 	}
 	
 	void Update () {
		// Without both waypoints the enemy does nothing, not even update its facing.
		if(WayPoint1 != null && WayPoint2 != null)
		{
			if(InCombat == false && Stunned == false)
			{
				GetComponent <SpriteRenderer>().sprite = Moving;
					nav.Resume();
				if(FoundPlayer == false)
				{
					Patrol();
					RaycastHit hit;
					if(Physics.Raycast(transform.position,new Vector3(Direction,0,0), out hit, 10))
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
					// Leaving the 10-unit range sends it back toward WayPoint1, replacing the
					// destination Seek set earlier this frame.
					if((transform.position-Player.transform.position).magnitude > 10)
					{
						FoundPlayer = false;
						nav.SetDestination(WayPoint1.position);
					}

					RaycastHit hit;
					if(Physics.Raycast(transform.position,new Vector3(Direction,0,0), out hit, 2))
					{
						if((hit.collider.tag == "Player") || (hit.collider.tag == "Gargoyle"))
						{
							// InCombat is set before Attack starts, so Update cannot start a
							// second attack until the coroutine clears the flag.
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
			// The x scale is set to -Direction and overwrites any other magnitude, so moving left
			// (Direction -1) gives an x scale of 1.
			transform.localScale = new Vector3(-Direction, transform.localScale.y, transform.localScale.z);
		}


 	}




 	/// <summary>
 	/// The flag and endpos name the waypoint to head for. On arrival within stopping distance the
 	/// flag flips and the agent is sent there, so the waypoints alternate.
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

	/// <summary>
	/// The hit lands after a quarter of Attack_Delay, then the full delay passes. With the default
	/// of 2, damage lands at 0.5 s and the next attack can start at 2.5 s.
	/// </summary>
	IEnumerator Attack(GameObject Target)
	{
		yield return new WaitForSeconds (Attack_Delay/4);
		GetComponent <SpriteRenderer>().sprite = Attacking;
		if (Target != null && Target.tag == "Player") {
			Target.GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>().HealthDecrease(Enemy_DMG);
		} else if(Target != null && Target.tag == "Gargoyle")
		{
			Target.GetComponent<Gargoyle>().TakeDamage (Enemy_DMG);
		}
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

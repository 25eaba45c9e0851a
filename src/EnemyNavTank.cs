/*
 * Tank enemy with the same patrol, chase and stun flow as the melee enemy, but it holds its own
 * float Enemy_Health. EnemyBaseTank colliders lower that health, and Update destroys the tank once
 * it reaches zero. Walking frames come from Moving or MovingLeft depending on MovingRight. Both
 * rays start one unit ahead of the centre.
 */
using UnityEngine;
using System.Collections;
 
public class EnemyNavTank : MonoBehaviour {
	
 	NavMeshAgent nav;
	public float SpriteDelay = .2f;

	[SerializeField]
	public float Enemy_Health = 2;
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
	public Sprite[] MovingLeft;


	int index = 0;

	public bool MoveToWay1 = true;
	public bool MovingRight = true;
 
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
		if(WayPoint1 != null && WayPoint2 != null)
		{
			if(InCombat == false && Stunned == false)
			{
				SpriteDelay -= Time.deltaTime;
				if(SpriteDelay < 0)
				{
					// The frame index is bounded by Moving's length, so MovingLeft needs at least
					// as many sprites.
					if(index < Moving.Length -1)
					{
						index ++;
						SpriteDelay = .2f;
					}
					else
					{
						index = 0;
						SpriteDelay = .2f;
					}
				}
				if(MovingRight == true)
				{
						GetComponent <SpriteRenderer>().sprite = Moving[index];
				}
				if(MovingRight == false)
				{
						GetComponent <SpriteRenderer>().sprite = MovingLeft[index];
				}
				nav.Resume();
				if(FoundPlayer == false)
				{
					Patrol();
					RaycastHit hit;
					// The origin is shifted to x + Direction, so a target is spotted between 1 and
					// 11 units from the centre along x.
					if(Physics.Raycast(transform.position + new Vector3(Direction,0,0),new Vector3(Direction,0,0), out hit, 10))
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
					// With the same offset, attacks reach targets 1 to 4 units from the centre.
					if(Physics.Raycast(transform.position + new Vector3(Direction,0,0),new Vector3(Direction,0,0), out hit, 3))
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

			// MovingRight is updated only after the sprite was chosen, so the frame shown follows
			// the previous frame's direction.
			if(nav.destination.x < transform.position.x)
			{
				Direction = -1;
				MovingRight = false;
			}
			else
			{
				Direction = 1;
				MovingRight = true;
			}
			transform.localScale = new Vector3(-Direction, transform.localScale.y, transform.localScale.z);
		}
		// This check sits outside the waypoint test, so a tank without waypoints still dies at
		// zero health.
		if(Enemy_Health <= 0)
		{
			DestroySelf();
		}
 	}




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
	/// Unlike the melee enemy, no attack sprite is shown. Damage lands after Attack_Delay/4, which
	/// is 0.5 s at the default.
	/// </summary>
	IEnumerator Attack(GameObject Target)
	{
		yield return new WaitForSeconds (Attack_Delay/4);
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
	
	public void DestroySelf()
	{
		Destroy(gameObject);
	}

	public void TakeDamage(){

	}
}

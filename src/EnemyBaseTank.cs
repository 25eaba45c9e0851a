using UnityEngine;

public class EnemyBaseTank : MonoBehaviour {

	void Start () {
	}
	void Update () {
	}


	/// <summary>
	/// Front halves damage and Back doubles it, so 1 damage removes 0.5 or 2 from EnemyNavTank's
	/// health.
	/// </summary>
	public void TakeDamage(int Dam)
	{
		if(gameObject.tag == "Front")
		{
			GetComponentInParent<EnemyNavTank>().Enemy_Health -= Dam/2f;
		}
		
		if(gameObject.tag == "Back")
		{
			GetComponentInParent<EnemyNavTank>().Enemy_Health -= Dam*2;
		}
	}

	public void Stun()
	{
		GetComponentInParent<EnemyNavTank>().Stun();
	}
}

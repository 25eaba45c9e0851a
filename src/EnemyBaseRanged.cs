using UnityEngine;

public class EnemyBaseRanged : MonoBehaviour {
	
	[SerializeField]
	int Enemy_Health = 2;

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Health may go below zero. Any hit that brings it to zero or less destroys the enemy.
	/// </summary>
	public void TakeDamage(int Dam)
	{
		Enemy_Health -= Dam;
		
		if(Enemy_Health <= 0)
		{
			DestroySelf();
		}
	}

	public void DestroySelf()
	{
		Destroy(gameObject);
	}

}

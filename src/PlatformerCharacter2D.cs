using UnityEngine;

namespace UnityStandardAssets._2D
{
	/// <summary>
	/// The player's health. Enemies' strikes call HealthDecrease; bullets and spikes reach it by SendMessage.
	/// </summary>
	public class PlatformerCharacter2D : MonoBehaviour {

		[SerializeField]
		public int Health = 10;

		/// <summary>
		/// At 0 or less the player is dead and the game-over scene, 4, loads.
		/// </summary>
		public void HealthDecrease(int Dam)
		{
			Health -= Dam;

			if(Health <= 0)
			{
				Application.LoadLevel(4);
			}
		}
	}
}

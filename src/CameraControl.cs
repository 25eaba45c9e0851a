using UnityEngine;

public class CameraControl : MonoBehaviour {

	public GameObject Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Eases toward the player's x and y over 1.5 seconds while keeping the camera's own depth.
		iTween.MoveUpdate(gameObject, new Vector3 (Player.transform.position.x, Player.transform.position.y, transform.position.z), 1.5f);
	}
}

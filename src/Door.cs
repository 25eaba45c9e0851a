using UnityEngine;

public class Door : MonoBehaviour {

	public bool BlueUnlocked;
	public bool GreenUnlocked;
	public bool PurpleUnlocked;

	// Update is called once per frame
	void Update () {

		// Flame sets the locks. Once all three are open the door removes itself, so the way is free.
		if(BlueUnlocked && GreenUnlocked && PurpleUnlocked)
		{
			Destroy(gameObject);
		}
	}
}

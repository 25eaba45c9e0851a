/*
 * Start steps the scenes 0 to 1, 1 to 2 and 2 to 3; from scene 4 it destroys Music and returns to
 * 0. Pause freezes time and brings Info in front of the camera, and a second press restores both.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Level : MonoBehaviour {

	public bool Paused;
	public GameObject Info;
	public GameObject Music;


	// Use this for initialization
	void Start () {
		Music = GameObject.FindWithTag ("Music");
	}
	
	// Update is called once per frame
	void Update () {
	
		if(CrossPlatformInputManager.GetButtonDown("Start"))
		{
			if(Application.loadedLevel == 0)
			{
				Application.LoadLevel(1);
			}
			if(Application.loadedLevel == 1)
			{
				Application.LoadLevel(2);
			}
			if(Application.loadedLevel == 2)
			{
				Application.LoadLevel(3);
			}
			if(Application.loadedLevel == 4)
			{
				Destroy(Music);
				Application.LoadLevel(0);
			}
		}

		// Update keeps running at timeScale 0, which is what lets the second press unpause.
		if(CrossPlatformInputManager.GetButtonDown("Pause") && Paused == false)
		{
			Time.timeScale = 0;
			Info.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5);
			Paused = true;
		} else if (CrossPlatformInputManager.GetButtonDown("Pause") && Paused == true)
		{
			Time.timeScale = 1;
			Info.transform.position = new Vector3(-100, 0, 0);
			Paused = false;
		}
	}
}

/*
 * Runs a timed intro: a dark screen is spawned hidden, shown during the last second before time,
 * and once time seconds pass the "Loading" scene opens with "MainMenu" as the level it should
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
	public GameObject darkScreenObj;

	public float time;

	DarkScreen darkScreen;

	float timer;

	// Use this for initialization
	void Start () {
		GameObject go = Instantiate (darkScreenObj, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
		go.name = "DarkScreen";
		darkScreen = go.GetComponent<DarkScreen> ();
		darkScreen.Hide ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (timer > time-1f) 
		{
			if (!darkScreen.IsShowing ()) 
			{
				darkScreen.Show ();
			}
		}

		timer += Time.deltaTime;
		if (timer > time) 
		{
			Loading.LoadingLevelName = "MainMenu";
			SceneManager.LoadScene ("Loading");
		}
	}
}

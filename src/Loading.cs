/*
 * Two-step scene switch: Load stores the target name and opens the "Loading" scene. Its Start
 * shows one random child of images and then loads the stored scene. With an empty name, the
 * loading scene stays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour 
{
	public GameObject images;
	private float timer;
	
	public static string LoadingLevelName = string.Empty;

	private void Start ()
	{
		if (images && images.transform.childCount > 0)
		{
			for (int i = 0; i < images.transform.childCount; i++)
			{
				images.transform.GetChild(i).gameObject.SetActive(false);
			}
			// The integer Random.Range excludes its upper bound, so every child index can be
			// picked.
			int index = Random.Range(0, images.transform.childCount);
			images.transform.GetChild(index).gameObject.SetActive(true);
		}

		if (LoadingLevelName != string.Empty)
		{
			SceneManager.LoadScene(LoadingLevelName);
		}
	}

	private void Update ()
	{
		
	}
	
	public static void Load (string levelName)
	{
		LoadingLevelName = levelName;
		SceneManager.LoadScene("Loading");
	}
}

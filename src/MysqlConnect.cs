/*
 * Draws an immediate-mode form with username, password and email fields plus a Connect button, and
 * on a press posts the three values as form fields to a fixed address, logging the response text
 * or "Error".
 */
using System.Collections;
using UnityEngine;

public class MysqlConnect : MonoBehaviour {
	private string username = string.Empty;
	private string pswd = string.Empty;
	private string email = string.Empty;
	
	private string url = "https://www.sample.example/api/connect.php";

	private IEnumerator Connect()
	{
		WWWForm form = new WWWForm();
		form.AddField("username", username);
		form.AddField("password", pswd);
		form.AddField("email", email);
		
		WWW w = new WWW(url, form);
		yield return w;
		
		if(w.error == null){
			Debug.Log(w.text);
		}else{
			Debug.Log("Error");
		}
	}
	
	private void OnGUI()
	{
		// Fields are 200 px wide, centred and 25 px apart; username and password take at most 12
		// characters, email 50.
		username = GUI.TextField(
			new Rect(
				Screen.width / 2 - 100, 
				Screen.height / 2 - 100,
				200,
				20),
			username,
			12);
		
		pswd = GUI.TextField(
			new Rect(
				Screen.width / 2 - 100, 
				Screen.height / 2 - 75,
				200,
				20),
			pswd,
			12);

		email = GUI.TextField(
			new Rect(
				Screen.width / 2 - 100, 
				Screen.height / 2 - 50,
				200,
				20),
			email,
			50);

		if(GUI.Button(
				new Rect(
					Screen.width / 2 - 100, 
					Screen.height / 2 - 25,
					200,
					20), 
				"Connect"))
		{
			StartCoroutine(Connect());
		}
	}
}

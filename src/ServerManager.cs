/*
 * On Start, sends one GET request with player_id=5 as the query string. When the request returns
 * without error, the response text is shown in txt_log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ServerManager : MonoBehaviour {

    public Text txt_log;

    void Start() {
        StartCoroutine(GetToServer("player_id=5"));
    }

    void Update() {

    }

    IEnumerator GetToServer(string value) {
        // An empty value sends the bare URL with no "?".
        if (value != string.Empty) {
            value = "?" + value;
        }
        WWW www = new WWW("http://game-server.example/index666.php" + value);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            ReadFromServer(www.text);
        }
    }

    void ReadFromServer(string text) {
        txt_log.text = text;
    }
}

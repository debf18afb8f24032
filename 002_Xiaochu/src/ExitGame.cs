using UnityEngine;
using UnityEngine.UI;
using System;

public class ExitGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(ExitClick);
	}

    void ExitClick()
    {
        // Saves the quit time so energy recovers while the game is closed.
        PlayerPrefs.SetString("lastplaytime", DateTime.Now.ToString());
        Application.Quit();
    }

	// Update is called once per frame
	void Update () {
	
	}
}

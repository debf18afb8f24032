/*
 * Hides its own GameObject whenever the private End method runs.
 */
using UnityEngine;

public class PanelOut : MonoBehaviour {
	
	void Start () {
	
	}

	void Update () {
	
	}

	private void End()
    {
        this.gameObject.SetActive(false);
    } 
}

/*
 * Destroys its own GameObject the first time the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveMapHand : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        GetComponent<Button>().onClick.AddListener(BtnHandClick);
	}
	
	void BtnHandClick()
    {
        Destroy(gameObject);
    }
}

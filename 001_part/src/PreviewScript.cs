/*
 * Each left mouse click alternates which of two scene objects is active, rain first, so the two
 * effects can be previewed in turn.
 */
using UnityEngine;

[System.Serializable]
public class PreviewScript : MonoBehaviour {
    public GameObject rainPrefab;
    public GameObject snowPrefab;
    public bool rainActive = true;
    public bool snowActive = false;
    public void Update () {
	// GetMouseButtonDown is true only in the frame the press begins, so holding the button gives
	// one swap.
	if (Input.GetMouseButtonDown(0))
	{
	    if(rainActive)
	    {
		rainActive = false;
		rainPrefab.SetActive(false);
		snowActive = true;
		snowPrefab.SetActive(true);
	    }
	    else
	    {
		snowActive = false;
		snowPrefab.SetActive(false);
		rainActive = true;
		rainPrefab.SetActive(true);
	    }
	    }
	}
}

/*
 * Destroys its own GameObject at start when the device's graphics memory, in megabytes, is below
 * TargetMomery, which defaults to 200.
 */
using UnityEngine;

public class ParManger : MonoBehaviour {

    public int TargetMomery = 200;

	// Use this for initialization
	void Start () {
	    if(SystemInfo.graphicsMemorySize < TargetMomery)
        {
            Destroy(gameObject);
           
        }
	}
	
}

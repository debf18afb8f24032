/*
 * Destroys its game object `time` seconds after Start runs.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {
    public int time;

	void Start () {
        Destroy(gameObject,time);
    }
}

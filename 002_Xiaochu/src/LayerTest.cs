/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LayerTest : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}

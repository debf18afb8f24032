/*
 * Fades this object's Image to half opacity over two seconds on start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlphaTest : MonoBehaviour {
	Image[] totalImage;
	void Start () {
		Image image; 
		image = this.GetComponent<Image>();
		image.DOFade(0.5F,2F);	
	}
	
	void Update () {
	
	}
}

using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Fades this object's Image to transparent over one second when it starts.
/// </summary>
public class PanelIn : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        GetComponent<Image>().DOFade(0, 1);
	}
	
	
}
